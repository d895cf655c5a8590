/*
 * Persisted Realm record of an issue placed on a drawing and location within a process, with
 * template, profile and sync state. Status history and participants are not stored on the issue.
 * Realm derives them live from records whose Issue link points here, so adding or deleting those
 * records updates these sets with no write to the issue.
 */
using System;
using System.Linq;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Issue
{
    public class RealmIssue : RealmObject, IRealmEntity, ISynchronizable, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// A string here, while RealmLocation stores ClientId as a nullable int.
        /// </summary>
        public string ClientId { get; set; }

        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public RealmDrawing Drawing { get; set; }

        public string DrawingId { get; set; }

        public RealmIssueProfile IssueProfile { get; set; }

        public string IssueProfileId { get; set; }

        public RealmIssueTemplate IssueTemplate { get; set; }

        /// <summary>
        /// The template code is kept beside IssueTemplateId and the IssueTemplate link as a third,
        /// independent column.
        /// </summary>
        public string IssueTemplateCode { get; set; }

        public string IssueTemplateId { get; set; }

        public RealmLocation Location { get; set; }

        public string LocationId { get; set; }

        public bool NeedSync { get; set; }

        public int Number { get; set; }

        public RealmProcess Process { get; set; }

        public string ProcessId { get; set; }

        public DateTimeOffset? ReceivedDate { get; set; }

        /// <summary>
        /// Read-only backlink, filled by Realm from every RealmIssueStatusHistory whose Issue is
        /// this object, and queryable like any Realm result.
        /// </summary>
        [Backlink(nameof(RealmIssueStatusHistory.Issue))]
        public IQueryable<RealmIssueStatusHistory> StatusHistories { get; }

        public DateTimeOffset? SyncedDate { get; set; }

        /// <summary>
        /// Backlinks are never assigned; to add a team participant, create a
        /// RealmIssueTeamParticipant whose Issue is this issue.
        /// </summary>
        [Backlink(nameof(RealmIssueTeamParticipant.Issue))]
        public IQueryable<RealmIssueTeamParticipant> TeamParticipants { get; }

        [Backlink(nameof(RealmIssueUserParticipant.Issue))]
        public IQueryable<RealmIssueUserParticipant> UserParticipants { get; }

        /// <summary>
        /// X and Y are plain doubles with no unit or range enforced here.
        /// </summary>
        public double X { get; set; }

        public double Y { get; set; }
    }
}
