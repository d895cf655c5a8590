/*
 * Removes the records an issue owns along with the issue: status and field histories, comments,
 * assignees, subscribers, controllers, and user and team participants. Each kind has its own
 * injected remover, so a child that owns records can have them removed in turn, as
 * RealmIssueFieldHistoryRemover does with an image. The issue's removal type goes to every child
 * unchanged.
 */
using Data.RealmDatabase.Model.Issue;
using Realms;

namespace Data.RealmDatabase.Remover.Issue
{
    /// <summary>
    /// Removes a <see cref="RealmIssue"/> with what it owns.
    /// </summary>
    public class RealmIssueRemover : RealmObjectRemover<RealmIssue>
    {
        /// <summary>
        /// The field order matches the calls in RemoveOwned. Adding an owned type means adding a
        /// field, a constructor parameter and a call, or its records outlive the issue.
        /// </summary>
        private readonly IRealmObjectRemover<RealmIssueStatusHistory> _issueStatusHistoryRemover;
        private readonly IRealmObjectRemover<RealmIssueFieldHistory> _issueFieldHistoryRemover;
        private readonly IRealmObjectRemover<RealmIssueComment> _issueCommentRemover;
        private readonly IRealmObjectRemover<RealmIssueAssignee> _issueAssigneeRemover;
        private readonly IRealmObjectRemover<RealmIssueSubscriber> _issueSubscriberRemover;
        private readonly IRealmObjectRemover<RealmIssueController> _issueControllerRemover;
        private readonly IRealmObjectRemover<RealmIssueUserParticipant> _issueUserParticipantRemover;
        private readonly IRealmObjectRemover<RealmIssueTeamParticipant> _issueTeamParticipantRemover;

        public RealmIssueRemover(IRealmObjectRemover<RealmIssueStatusHistory> issueStatusHistoryRemover, IRealmObjectRemover<RealmIssueFieldHistory> issueFieldHistoryRemover, IRealmObjectRemover<RealmIssueComment> issueCommentRemover, IRealmObjectRemover<RealmIssueAssignee> issueAssigneeRemover, IRealmObjectRemover<RealmIssueSubscriber> issueSubscriberRemover, IRealmObjectRemover<RealmIssueController> issueControllerRemover, IRealmObjectRemover<RealmIssueUserParticipant> issueUserParticipantRemover, IRealmObjectRemover<RealmIssueTeamParticipant> issueTeamParticipantRemover)
        {
            _issueStatusHistoryRemover = issueStatusHistoryRemover;
            _issueFieldHistoryRemover = issueFieldHistoryRemover;
            _issueCommentRemover = issueCommentRemover;
            _issueAssigneeRemover = issueAssigneeRemover;
            _issueSubscriberRemover = issueSubscriberRemover;
            _issueControllerRemover = issueControllerRemover;
            _issueUserParticipantRemover = issueUserParticipantRemover;
            _issueTeamParticipantRemover = issueTeamParticipantRemover;
        }

        /// <summary>
        /// Each filter compares the child's Issue reference with this record, so only this issue's
        /// records are picked. The eight kinds are removed one after another, in field order.
        /// </summary>
        protected override void RemoveOwned(Realm realm, RealmIssue record, RemovalType removalType)
        {
            RemoveOwned(realm, _issueStatusHistoryRemover, h => h.Issue == record, removalType);
            RemoveOwned(realm, _issueFieldHistoryRemover, h => h.Issue == record, removalType);
            RemoveOwned(realm, _issueCommentRemover, c => c.Issue == record, removalType);
            RemoveOwned(realm, _issueAssigneeRemover, a => a.Issue == record, removalType);
            RemoveOwned(realm, _issueSubscriberRemover, s => s.Issue == record, removalType);
            RemoveOwned(realm, _issueControllerRemover, c => c.Issue == record, removalType);
            RemoveOwned(realm, _issueUserParticipantRemover, p => p.Issue == record, removalType);
            RemoveOwned(realm, _issueTeamParticipantRemover, p => p.Issue == record, removalType);
        }
    }
}
