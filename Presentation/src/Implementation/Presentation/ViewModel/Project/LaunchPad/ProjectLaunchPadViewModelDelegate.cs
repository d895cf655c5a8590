/*
 * Serves the launch pad's three data streams (feature groups, informative messages and shortcuts)
 * by handing each request to a dedicated provider. User, project and the optional suspension
 * signal are passed through unchanged, with no filtering, caching or error handling added here. It
 * implements the same interface as LazyProjectLaunchPadViewModelDelegateDecorator, so it can be
 * the instance that decorator creates on first use.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Common.Extension;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad
{
    public class ProjectLaunchPadViewModelDelegate : IProjectLaunchPadViewModelDelegate
    {
        private readonly IProjectLaunchPadFeatureGroupProvider _projectLaunchPadFeatureGroupProvider;
        private readonly IProjectLaunchPadInformativeMessageProvider _projectLaunchPadInformativeMessageProvider;
        private readonly IProjectLaunchPadShortcutProvider _projectLaunchPadShortcutProvider;

        /// <summary>
        /// The three providers are independent: no call here depends on another having been made
        /// first, and the same provider instances serve every user and project passed in.
        /// </summary>
        public ProjectLaunchPadViewModelDelegate(
            IProjectLaunchPadFeatureGroupProvider projectLaunchPadFeatureGroupProvider,
            IProjectLaunchPadInformativeMessageProvider projectLaunchPadInformativeMessageProvider,
            IProjectLaunchPadShortcutProvider projectLaunchPadShortcutProvider)
        {
            projectLaunchPadFeatureGroupProvider.AssertNotNull(nameof(projectLaunchPadFeatureGroupProvider));
            projectLaunchPadInformativeMessageProvider.AssertNotNull(nameof(projectLaunchPadInformativeMessageProvider));
            projectLaunchPadShortcutProvider.AssertNotNull(nameof(projectLaunchPadShortcutProvider));

            _projectLaunchPadFeatureGroupProvider = projectLaunchPadFeatureGroupProvider;
            _projectLaunchPadInformativeMessageProvider = projectLaunchPadInformativeMessageProvider;
            _projectLaunchPadShortcutProvider = projectLaunchPadShortcutProvider;
        }

        /// <summary>
        /// A null observationCanBeSuspended is passed on as null, and how it is treated is left to
        /// the provider.
        /// </summary>
        public IObservable<IEnumerable<FeatureGroupViewModel>> ObserveFeatureGroups(IUser user, IProject project, IObservable<bool>? observationCanBeSuspended = null)
        {
            return _projectLaunchPadFeatureGroupProvider.ObserveFeatureGroups(user, project, observationCanBeSuspended);
        }

        public IObservable<IEnumerable<InformativeMessage>> ObserveInformativeMessages(IUser user, IProject project, IObservable<bool>? observationCanBeSuspended = null)
        {
            return _projectLaunchPadInformativeMessageProvider.ObserveInformativeMessages(user, project, observationCanBeSuspended);
        }

        public IObservable<IEnumerable<ShortcutItemViewModel>> ObserveShortcuts(IUser user, IProject project, IObservable<bool>? observationCanBeSuspended = null)
        {
            return _projectLaunchPadShortcutProvider.ObserveShortcuts(user, project, observationCanBeSuspended);
        }
    }
}
