/*
 * Persisted Realm record of a point on a drawing, with title, coordinates and sync state. Issues,
 * processes and tags are not stored on it; Realm derives each set from records whose Location link
 * points here.
 */
using System;
using System.Linq;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Location
{
    public class RealmLocation : RealmObject, IRealmEntity, ISynchronizable, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// Nullable int, unlike the string ClientId on issues and processes.
        /// </summary>
        public int? ClientId { get; set; }

        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public RealmDrawing Drawing { get; set; }

        public string DrawingId { get; set; }

        public string ExternalReference { get; set; }

        /// <summary>
        /// Read-only and kept current by Realm; moving an issue means changing RealmIssue.Location.
        /// </summary>
        [Backlink(nameof(RealmIssue.Location))]
        public IQueryable<RealmIssue> Issues { get; }

        public bool NeedSync { get; set; }

        /// <summary>
        /// A bare string; no link to a parent location is stored.
        /// </summary>
        public string ParentId { get; set; }

        [Backlink(nameof(RealmProcess.Location))]
        public IQueryable<RealmProcess> Processes { get; }

        public DateTimeOffset? ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        /// <summary>
        /// Tags are separate RealmLocationTag records, listed here through their Location link.
        /// </summary>
        [Backlink(nameof(RealmLocationTag.Location))]
        public IQueryable<RealmLocationTag> Tags { get; }

        public string Title { get; set; }

        public double X { get; set; }

        public double Y { get; set; }
    }
}
