/*
 * Produces a stream of launch-pad shortcut lists for a user and project. It follows the
 * IItemFactory shape, and the optional observationCanBeSuspended stream defaults to null.
 */
namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad
{
    using System;
    using System.Collections.Generic;

    using global::Business.Contract.Model.Project;
    using global::Business.Contract.Model.User;

    using global::Presentation.ViewModel.Project.LaunchPad.Shortcut;

    public interface IProjectLaunchPadShortcutProvider
    {
        IObservable<IEnumerable<ShortcutItemViewModel>> ObserveShortcuts(IUser user, IProject project, IObservable<bool> observationCanBeSuspended = null);
    }
}
