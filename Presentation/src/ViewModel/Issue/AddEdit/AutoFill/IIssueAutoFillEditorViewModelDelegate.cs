/*
 * Streams issue auto-fill field view models built from the issue's edit field view models and an
 * issue to copy values from.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Issue;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill
{
    public interface IIssueAutoFillEditorViewModelDelegate
    {
        IObservable<IEnumerable<BaseIssueAutoFillFieldViewModel>> ObserveIssueAutoFillFieldViewModels(
            IEnumerable<BaseIssueEditFieldViewModel> issueFields,
            IIssue issueToCopyFrom
        );
    }
}
