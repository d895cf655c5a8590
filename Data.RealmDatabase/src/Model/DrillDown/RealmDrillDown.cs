/*
 * Realm-persisted drill-down row keyed by Id that joins two RealmDrawing records, Drawing and
 * LinkedDrawing, each also stored as an id string, and holds a double X and Y.
 */
using System;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.DrillDown
{
    public class RealmDrillDown : RealmObject, IRealmEntity, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public RealmDrawing Drawing { get; set; }

        public string DrawingId { get; set; }

        /// <summary>
        /// Both links target RealmDrawing, yet RealmDrawing declares no backlink for either, so
        /// drill-downs are found by querying this type.
        /// </summary>
        public RealmDrawing LinkedDrawing { get; set; }

        public string LinkedDrawingId { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public double X { get; set; }

        public double Y { get; set; }
    }
}
