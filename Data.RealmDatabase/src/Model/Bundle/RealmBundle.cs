/*
 * Realm-persisted bundle record keyed by a unique string Id, holding a title, a color and three
 * timestamps, of which only SyncedDate may be null.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Bundle
{
    public class RealmBundle : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Color { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Title { get; set; }
    }
}
