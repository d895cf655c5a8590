using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Resource;
using System.Collections.Generic;

namespace Business.Implementation.Synchronization.Context
{
    /// <summary>
    /// Entities of all types that have the capability of being locally modified (new, dirty, or deleted) after pulling
    /// data down from the server. When an in-memory Realm transaction is aborted, none of the changes are committed but
    /// this Realm object reference still holds onto the references that were newly created or orphan objects. This object
    /// houses the uncommitted references so they can still be uploaded to the server.
    /// </summary>
    public sealed class UnsyncedRealmEntities
    {
        /// <summary>
        /// Every list is created empty and exposed get-only, so callers add to and clear the same
        /// instances rather than swap them out. Realm objects created or orphaned inside a write
        /// transaction that is later rolled back are no longer in the database, but these lists
        /// still hold references to them, which lets them be uploaded anyway. The lists do not
        /// remove duplicates: the same object can be added twice and would then be handled twice.
        /// Only the types listed here can be locally modified and need uploading; pulled types such
        /// as templates, teams and users have no list. Documents are split in two:
        /// NewDocumentRevisions for new revisions of existing documents, and LinkedDocuments for
        /// the local linked-document records. Form documents have their own list, kept apart from
        /// both.
        /// </summary>
        public List<RealmLocation> Locations { get; } = new List<RealmLocation>();
        public List<RealmLocationTag> LocationTags { get; } = new List<RealmLocationTag>();

        public List<RealmIssue> Issues { get; } = new List<RealmIssue>();
        public List<RealmIssueController> IssueControllers { get; } = new List<RealmIssueController>();
        public List<RealmIssueComment> IssueComments { get; } = new List<RealmIssueComment>();
        public List<RealmIssueStatusHistory> IssueStatusHistories { get; } = new List<RealmIssueStatusHistory>();
        public List<RealmIssueSubscriber> IssueSubscribers { get; } = new List<RealmIssueSubscriber>();
        public List<RealmIssueAssignee> IssueAssignees { get; } = new List<RealmIssueAssignee>();
        public List<RealmIssueUserParticipant> IssueUserParticipants { get; } = new List<RealmIssueUserParticipant>();
        public List<RealmIssueTeamParticipant> IssueTeamParticipants { get; } = new List<RealmIssueTeamParticipant>();
        public List<RealmIssueFieldHistory> IssueFieldHistories { get; } = new List<RealmIssueFieldHistory>();

        public List<RealmProcess> Processes { get; } = new List<RealmProcess>();
        public List<RealmProcessController> ProcessControllers { get; } = new List<RealmProcessController>();
        public List<RealmProcessUserParticipant> ProcessUserParticipants { get; } = new List<RealmProcessUserParticipant>();
        public List<RealmProcessTeamParticipant> ProcessTeamParticipants { get; } = new List<RealmProcessTeamParticipant>();

        public List<RealmForm> Forms { get; } = new List<RealmForm>();
        public List<RealmFormComment> FormComments { get; } = new List<RealmFormComment>();
        public List<RealmFormFieldHistory> FormFieldHistories { get; } = new List<RealmFormFieldHistory>();
        public List<RealmFormStatusHistory> FormStatusHistories { get; } = new List<RealmFormStatusHistory>();
        public List<RealmFormDocument> FormDocuments { get; } = new List<RealmFormDocument>();
        public List<RealmFormAssignee> FormAssignees { get; } = new List<RealmFormAssignee>();
        public List<RealmFormSubscriber> FormSubscribers { get; } = new List<RealmFormSubscriber>();
        public List<RealmFormUserParticipant> FormUserParticipants { get; } = new List<RealmFormUserParticipant>();
        public List<RealmFormTeamParticipant> FormTeamParticipants { get; } = new List<RealmFormTeamParticipant>();

        public List<RealmResource> Resources { get; } = new List<RealmResource>();

        public List<RealmDocument> NewDocumentRevisions { get; } = new List<RealmDocument>();
        public List<RealmLocalLinkedDocument> LinkedDocuments { get; } = new List<RealmLocalLinkedDocument>();
    }
}
