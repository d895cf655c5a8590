/*
 * Auto-fills issue edit fields asynchronously, either by the plain path or from the last issue
 * instance. An observable tells whether filling from the last instance is possible. Each fill
 * returns a sequence of edit field view models.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill
{
    public interface IIssueAutoFillService
    {
        Task<IEnumerable<BaseIssueEditFieldViewModel>> AutoFillFieldsAsync(
            IEnumerable<BaseIssueEditFieldViewModel> issueFields
        );

        IObservable<bool> CanAutofillFieldsWithLastIssueInstance();

        Task<IEnumerable<BaseIssueEditFieldViewModel>> AutoFillFieldsWithLastIssueInstanceAsync(
            IEnumerable<BaseIssueEditFieldViewModel> issueFields
        );
    }
}
