/*
 * Records a synchronization session keyed by Id, with its creation date, installation id and
 * metadata text.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Synchronization
{
    public class RealmSynchronizationSession : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public string InstallationId { get; set; }

        public string MetaData { get; set; }
    }
}
