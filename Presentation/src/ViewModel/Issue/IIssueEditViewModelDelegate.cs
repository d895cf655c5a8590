/*
 * Backs the issue edit view. It exposes the issue template and the auto-fill service. It streams
 * the title for an IssueEditViewModel.Mode, whether editing is allowed, the current status, and
 * the edit field view models, built from an observable that disables fields. It also creates the
 * add-status view model. SaveFieldsValueAsync returns a bool, while DeleteIssueAsync returns no
 * result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Presentation.ViewModel.Issue.AddEdit;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Issue.Summary;

namespace Presentation.ViewModel.Issue
{
    public interface IIssueEditViewModelDelegate
    {
        IIssueTemplate IssueTemplate { get; }
        
        IIssueAutoFillService IssueAutoFillService { get; }

        IObservable<string> ObserveTitle(IssueEditViewModel.Mode mode);
        IObservable<bool> ObserveCanEdit();
        IObservable<IEnumerable<BaseIssueEditFieldViewModel>> ObserveIssueEditFieldViewModels(IObservable<bool> disableField);

        AddIssueStatusViewModel CreateAddIssueStatusViewModel();
        Task<bool> SaveFieldsValueAsync(IEnumerable<BaseIssueEditFieldViewModel> fieldViewModels);
        Task DeleteIssueAsync();
        IObservable<IIssueStatus> ObserveCurrentStatus();
    }
}
