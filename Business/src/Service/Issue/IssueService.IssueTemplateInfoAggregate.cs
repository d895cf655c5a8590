/*
 * Pairs an issue template with its statuses as a change-notifying aggregate rooted at the
 * template, and each setter raises OnPropertyChanged only when the value differs.
 */
using System.Collections.Generic;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Service.Issue;
using Business.Model;

namespace Business.Service.Issue
{
    internal partial class IssueService
    {
        private class IssueTemplateInfoAggregate : BaseAggregate<IIssueTemplate>, IIssueTemplateInfoAggregate
        {
            private IIssueTemplate _issueTemplate;
            private IEnumerable<IIssueStatus> _issueStatuses;

            public IssueTemplateInfoAggregate(IIssueTemplate rootEntity)
                : base(rootEntity)
            {
            }

            public IIssueTemplate IssueTemplate
            {
                get => _issueTemplate;
                set
                {
                    if (Equals(_issueTemplate, value)) return;

                    _issueTemplate = value;
                    OnPropertyChanged(nameof(IssueTemplate));
                }
            }

            public IEnumerable<IIssueStatus> IssueStatuses
            {
                get => _issueStatuses;
                set
                {
                    // Equals on sequences falls back to the sequence's own Equals, which for types
                    // such as List<T> is reference identity, so a new list holding the same
                    // statuses still raises a change.
                    if (Equals(_issueStatuses, value)) return;

                    _issueStatuses = value;
                    OnPropertyChanged(nameof(IssueStatuses));
                }
            }
        }
    }
}
