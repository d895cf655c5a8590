/*
 * Persisted, synchronizable Realm tag on a location, listed by RealmLocation.Tags through its
 * Location link.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Location
{
    public class RealmLocationTag : RealmObject, IRealmEntity, ISynchronizable
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Location and LocationId are separate columns that writers set together.
        /// </summary>
        public RealmLocation Location { get; set; }

        public string LocationId { get; set; }

        public bool NeedSync { get; set; }

        public DateTimeOffset? ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Title { get; set; }
    }
}
