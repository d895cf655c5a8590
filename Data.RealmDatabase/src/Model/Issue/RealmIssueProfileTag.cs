/*
 * Persisted Realm tag on an issue profile, reached from the profile through its Tags backlink.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Issue
{
    public class RealmIssueProfileTag : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Setting this link is what makes the tag appear in the profile's Tags set.
        /// </summary>
        public RealmIssueProfile IssueProfile { get; set; }

        public string IssueProfileId { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Title { get; set; }
    }
}
