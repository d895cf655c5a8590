/*
 * Persisted Realm definition of an issue kind, with code, title, publication state, subcategory
 * and an embedded display layout. Its statuses come from records that point back at it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.RealmDatabase.Model.Category;
using Realms;

namespace Data.RealmDatabase.Model.Issue
{
    public class RealmIssueTemplate : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Code { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public bool Current { get; set; }

        public bool IsPublished { get; set; }

        /// <summary>
        /// The embedded layout is stored inside this template and deleted with it; it cannot be
        /// shared with another template.
        /// </summary>
        public RealmEmbeddedIssueDisplayTemplate IssueDisplayTemplate { get; set; }

        public string IssueProfileId { get; set; }

        /// <summary>
        /// Realm fills this from every RealmIssueStatus whose IssueTemplate is this object.
        /// </summary>
        [Backlink(nameof(RealmIssueStatus.IssueTemplate))]
        public IQueryable<RealmIssueStatus> IssueStatuses { get; }

        public string PublishMessage { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public RealmSubcategory Subcategory { get; set; }

        public string SubcategoryId { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        /// <summary>
        /// Realm-owned and getter-only, so tags are edited in place during a write.
        /// </summary>
        public IList<string> Tags { get; }

        public string Title { get; set; }
    }
}
