/*
 * Realm-persisted record keyed by Id storing a download date, a file format type and an optional
 * synced date.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Document
{
    public class RealmPersistedDocument : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset DownloadedDate { get; set; }

        public string FileFormatType { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }
    }
}
