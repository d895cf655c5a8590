/*
 * Adapts informative-message producers to the generic item-factory contract used by the launch
 * pad. Subclasses supply the protected observable, and the public CreateObservableItems forwards
 * the user, project and suspension signal to it unchanged.
 */
using Business.Contract.Model.User;
using Business.Contract.Model.Project;
using Presentation.ViewModel.Common;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Message
{
    public abstract class BaseProjectLaunchPadInformativeMessageFactory : IItemFactory<InformativeMessage>
    {
        /// <summary>
        /// Implementations return a stream where each value replaces the whole list of messages to
        /// show.
        /// </summary>
        protected abstract IObservable<IEnumerable<InformativeMessage>> CreateObservableInformativeMessages(IUser user, IProject project, IObservable<bool> observationCanBeSuspended = null);

        public IObservable<IEnumerable<InformativeMessage>> CreateObservableItems(IUser user, IProject project, IObservable<bool> observationCanBeSuspended = null)
        {
            return CreateObservableInformativeMessages(user, project, observationCanBeSuspended);
        }
    }
}
