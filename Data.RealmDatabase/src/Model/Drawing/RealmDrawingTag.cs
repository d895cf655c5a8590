/*
 * Realm-persisted tag row keyed by Id whose Drawing link feeds the Tags backlink on RealmDrawing,
 * so setting Drawing attaches the tag to that drawing.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Drawing
{
    public class RealmDrawingTag : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public RealmDrawing Drawing { get; set; }

        public string DrawingId { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Title { get; set; }
    }
}
