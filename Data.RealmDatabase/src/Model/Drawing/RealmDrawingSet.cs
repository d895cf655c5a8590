/*
 * Realm-persisted drawing set keyed by Id, with a title, integer sort order, creating user and
 * team, and timestamps.
 */
using System;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Drawing
{
    public class RealmDrawingSet : RealmObject, IRealmEntity, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// RealmDrawing rows join a set through their DrawingSet link, but this type declares no
        /// backlink, so its drawings are found by querying RealmDrawing.
        /// </summary>
        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public int Sort { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Title { get; set; }
    }
}
