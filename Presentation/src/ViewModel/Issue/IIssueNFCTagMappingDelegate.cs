/*
 * Maps NFC tag values onto issue fields. An observable per issue template tells whether mapping is
 * enabled. ScanAndMapValueAsync takes the template and edit fields and asynchronously returns a
 * sequence of edit field view models.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue
{
    public interface IIssueNFCTagMappingDelegate
    {
        IObservable<bool> IsNFCTagMappingEnabled(IIssueTemplate issueTemplate);
        Task<IEnumerable<BaseIssueEditFieldViewModel>> ScanAndMapValueAsync(
            IIssueTemplate issueTemplate, 
            IEnumerable<BaseIssueEditFieldViewModel> issueFields
        );
    }
}
