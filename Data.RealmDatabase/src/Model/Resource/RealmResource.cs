/*
 * Describes one stored resource as a Realm object keyed by Id. It holds the file size, MIME type,
 * metadata text, resource type and the id of the entity it refers to, along with received and
 * synced dates and a NeedSync flag.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Resource
{
    public class RealmResource : RealmObject, IRealmEntity, ISynchronizable
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public long FileSize { get; set; }

        public string Meta { get; set; }

        public string MimeType { get; set; }

        public bool NeedSync { get; set; }

        public DateTimeOffset? ReceivedDate { get; set; }

        public string ReferenceEntityId { get; set; }

        public string ResourceType { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }
    }
}
