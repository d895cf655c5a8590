/*
 * Records one attempt within a synchronization session: when the attempt and the synchronization
 * started and ended, and whether it succeeded. Realm does not generate the integer Id, so each
 * attempt needs a distinct one set before it is stored.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Synchronization
{
    public class RealmSynchronizationSessionAttempt : RealmObject
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string MetaData { get; set; }

        public RealmSynchronizationSession Session { get; set; }

        public string SessionId { get; set; }

        public DateTimeOffset StartDate { get; set; }

        public bool Succeeded { get; set; }

        public DateTimeOffset? SynchronizationEndDate { get; set; }

        public DateTimeOffset SynchronizationStartDate { get; set; }
    }
}
