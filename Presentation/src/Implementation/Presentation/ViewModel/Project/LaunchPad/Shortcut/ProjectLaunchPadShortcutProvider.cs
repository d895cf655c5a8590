/*
 * Exposes launch-pad shortcuts by passing the error tracker and every injected shortcut factory to
 * the shared provider base. ObserveShortcuts is the interface entry point and forwards its
 * arguments to the inherited ObserveItems.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Presentation.Contract.ErrorTracking;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Shortcut
{
    public class ProjectLaunchPadShortcutProvider : BaseProvider<IItemFactory<ShortcutItemViewModel>, ShortcutItemViewModel>, IProjectLaunchPadShortcutProvider
    {
        public ProjectLaunchPadShortcutProvider(IErrorTracker errorTracker, IEnumerable<IItemFactory<ShortcutItemViewModel>> projectLaunchPadShortcutFactories) : base(errorTracker, projectLaunchPadShortcutFactories)
        {
        }

        /// <summary>
        /// The user, project and suspension signal go to ObserveItems unchanged.
        /// </summary>
        public IObservable<IEnumerable<ShortcutItemViewModel>> ObserveShortcuts(IUser user, IProject project, IObservable<bool> observationCanBeSuspended = null)
        {
            return ObserveItems(user, project, observationCanBeSuspended);
        }
    }
}
