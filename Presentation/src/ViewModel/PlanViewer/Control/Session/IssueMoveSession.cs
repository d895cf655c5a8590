/*
 * Move session for an existing issue: the base receives the issue's id, and IssueId is another
 * name for ItemId.
 */
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Business.Contract.Model.Issue;
using Presentation.Contract.Icon;
using Presentation.ViewModel.Item.Profile;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public class IssueMoveSession : BaseItemMoveSession
    {
        private readonly IIssue _issue;

        /// <summary>
        /// The null-conditional lets a null issue reach the assertion below instead of failing
        /// while the base argument is computed.
        /// </summary>
        internal IssueMoveSession(IIssue issue)
            : base(issue?.Id)
        {
            issue.AssertNotNull(nameof(issue));
            _issue = issue;
        }

        public string IssueId => ItemId;

        internal IIssue Issue => _issue;
    }
}
