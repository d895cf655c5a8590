/*
 * Records one link from a field of a parent item to a linked item, with type and id on both sides.
 * There is no primary key, so Realm accepts duplicate links.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Projection
{
    public class RealmLinkReferenceProjection : RealmObject
    {
        public string LinkedItemId { get; set; }

        public string LinkedItemType { get; set; }

        public string ParentFieldTemplateId { get; set; }

        public string ParentItemId { get; set; }

        public string ParentItemType { get; set; }

        public DateTimeOffset ReferenceCreatedDate { get; set; }

        public DateTimeOffset? ReferenceReceivedDate { get; set; }
    }
}
