/*
 * Produces a stream of item lists for a given user and project. The optional bool stream
 * observationCanBeSuspended is null when omitted.
 */
namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad
{
    using System;
    using System.Collections.Generic;

    using global::Business.Contract.Model.Project;
    using global::Business.Contract.Model.User;

    public interface IItemFactory<TItem>
    {
        IObservable<IEnumerable<TItem>> CreateObservableItems(IUser user, IProject project, IObservable<bool> observationCanBeSuspended = null);
    }
}
