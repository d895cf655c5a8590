/*
 * Highlighted-state session for an issue. ItemId reads the stored issue's Id on every access
 * instead of copying it at construction.
 */
using System;
using Common.Extension;
using Business.Contract.Model.Issue;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public class IssueHighlightedStateSession : BaseItemHighlightedStateSession
    {
        private readonly IIssue _issue;

        public IssueHighlightedStateSession(Action onItemHighlightedCallback, IIssue issue)
            : base(onItemHighlightedCallback)
        {
            issue.AssertNotNull(nameof(issue));
            _issue = issue;
        }

        public override string ItemId => _issue.Id;
    }
}
