/*
 * Persisted Realm tag on a process profile, reached from the profile through its Tags backlink.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Process
{
    public class RealmProcessProfileTag : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Setting this link is what makes the tag appear in RealmProcessProfile.Tags.
        /// </summary>
        public RealmProcessProfile ProcessProfile { get; set; }

        public string ProcessProfileId { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Title { get; set; }
    }
}
