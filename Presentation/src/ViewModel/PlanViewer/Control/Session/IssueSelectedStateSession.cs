/*
 * Selected-state session for an issue. The issue's Id is copied into ItemId once, after the
 * not-null assertion, and the issue itself is not kept.
 */
using System;
using Common.Extension;
using Business.Contract.Model.Issue;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public class IssueSelectedStateSession : BaseItemSelectedStateSession
    {
        public IssueSelectedStateSession(Action onItemSelectedCallback, IIssue issue)
            : base(onItemSelectedCallback)
        {
            issue.AssertNotNull(nameof(issue));
            ItemId = issue!.Id;
        }

        public override string ItemId { get; }
    }
}
