/*
 * Realm-persisted category with a unique string Id, a title and icon, an integer Sort used for
 * ordering, and created, received and optional synced timestamps.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Category
{
    public class RealmCategory : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public string Icon { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public int Sort { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Title { get; set; }
    }
}
