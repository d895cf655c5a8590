/*
 * Drives the add-issue-status view. From the view's state stream it derives whether saving is
 * possible. As nullable bools, it also derives whether authentication is possible, whether
 * mandatory-field checking is required and whether mandatory fields are filled in. Further streams
 * give the available, current and default issue statuses. SaveAsync stores a state with an
 * optional note that defaults to null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Issue.Status;

namespace Presentation.ViewModel.Issue
{
    public interface IAddIssueStatusViewModelDelegate
    {
        IObservable<bool> ObserveCanSave(IObservable<IAddIssueStatusState> stateObservable);
        IObservable<bool?> ObserveCanAuthenticate(IObservable<IAddIssueStatusState> stateObservable);
        IObservable<bool?> ObserveMandatoryFieldCheckingIsRequired(IObservable<IAddIssueStatusState> stateObservable);
        IObservable<bool?> ObserveMandatoryFieldAreFilledIn(IObservable<IAddIssueStatusState> stateObservable);
        Task SaveAsync(IAddIssueStatusState addIssueStatusState, string note = null);
        IObservable<IEnumerable<IIssueStatus>> ObserveAvailableIssueStatuses();
        IObservable<IIssueStatus> ObserveCurrentIssueStatus();
        IObservable<IIssueStatus> ObserveDefaultIssueStatus();
    }
}
