/*
 * Serves the launch pad's informative messages by passing the user, project and optional
 * suspension signal unchanged to the inherited ObserveItems. That method works over the factories
 * and error tracker given to the base constructor.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Presentation.Contract.ErrorTracking;
using Presentation.ViewModel.Common;
using System;
using System.Collections.Generic;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Message
{
    /// <summary>
    /// Combines the informative messages of all registered factories into one stream for the start
    /// screen.
    /// </summary>
    public class ProjectLaunchPadInformativeMessageProvider : BaseProvider<IItemFactory<InformativeMessage>, InformativeMessage>, IProjectLaunchPadInformativeMessageProvider
    {
        /// <summary>
        /// The factories and error tracker go unchanged to the base class; this class keeps no
        /// state of its own.
        /// </summary>
        public ProjectLaunchPadInformativeMessageProvider(IErrorTracker errorTracker, IEnumerable<IItemFactory<InformativeMessage>> factories) : base(errorTracker, factories)
        {
        }

        public IObservable<IEnumerable<InformativeMessage>> ObserveInformativeMessages(IUser user, IProject project, IObservable<bool> observationCanBeSuspended = null)
        {
            return ObserveItems(user, project, observationCanBeSuspended);
        }
    }
}
