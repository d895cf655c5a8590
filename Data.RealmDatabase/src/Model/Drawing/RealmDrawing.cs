/*
 * Realm-persisted drawing keyed by Id that belongs to a RealmDrawingSet and points to its image
 * RealmResource. Issues, processes and tags refer to it from their own side, and Realm derives the
 * three read-only collections here from those links.
 */
using System;
using System.Linq;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Drawing
{
    public class RealmDrawing : RealmObject, IRealmEntity, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public RealmResource DrawingImage { get; set; }

        public string DrawingImageResourceId { get; set; }

        public RealmDrawingSet DrawingSet { get; set; }

        public string DrawingSetId { get; set; }

        public bool IsDefault { get; set; }

        /// <summary>
        /// Backlink collections are live queries: they are not stored, cannot be set, and change as
        /// RealmIssue.Drawing values change; Processes and Tags behave the same way.
        /// </summary>
        [Backlink(nameof(RealmIssue.Drawing))]
        public IQueryable<RealmIssue> Issues { get; }

        [Backlink(nameof(RealmProcess.Drawing))]
        public IQueryable<RealmProcess> Processes { get; }

        public DateTimeOffset ReceivedDate { get; set; }

        /// <summary>
        /// Sort is a plain integer; the class enforces no range or uniqueness on it.
        /// </summary>
        public int Sort { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        [Backlink(nameof(RealmDrawingTag.Drawing))]
        public IQueryable<RealmDrawingTag> Tags { get; }

        public string Title { get; set; }
    }
}
