/*
 * Exposes the feature groups of all injected group factories through the provider interface. It
 * does so by passing the user, project and suspension signal straight to the base class's item
 * observation.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Presentation.Contract.ErrorTracking;
using Presentation.ViewModel.Project.LaunchPad.Feature;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature
{
    public class ProjectLaunchPadFeatureGroupProvider : BaseProvider<IItemFactory<FeatureGroupViewModel>, FeatureGroupViewModel>,
        IProjectLaunchPadFeatureGroupProvider
    {
        /// <summary>
        /// The factory sequence and error tracker are handed to the base class unchanged; this
        /// class keeps no state of its own.
        /// </summary>
        public ProjectLaunchPadFeatureGroupProvider(IErrorTracker errorTracker,
            IEnumerable<IItemFactory<FeatureGroupViewModel>> projectLaunchPadFeatureGroupFactories) : base(
            errorTracker, projectLaunchPadFeatureGroupFactories)
        {
        }

        public IObservable<IEnumerable<FeatureGroupViewModel>> ObserveFeatureGroups(IUser user, IProject project,
            IObservable<bool> observationCanBeSuspended = null)
        {
            return ObserveItems(user, project, observationCanBeSuspended);
        }
    }
}
