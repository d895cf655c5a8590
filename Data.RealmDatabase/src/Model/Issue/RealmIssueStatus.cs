/*
 * Persisted Realm status of an issue template, with colour, ordering, tags and state flags.
 */
using System;
using System.Collections.Generic;
using Realms;

namespace Data.RealmDatabase.Model.Issue
{
    public class RealmIssueStatus : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Color { get; set; }

        public bool ConditionalEditing { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// A Realm-owned list of plain strings, changed in place inside a write transaction.
        /// </summary>
        public IList<string> EditableIssueFieldTags { get; }

        /// <summary>
        /// IsDraft, IsInitial, IsPassed and IsTerminal are independent booleans; this class does
        /// not stop several being true at once.
        /// </summary>
        public bool IsDraft { get; set; }

        public bool IsInitial { get; set; }

        public bool IsPassed { get; set; }

        public bool IsTerminal { get; set; }

        /// <summary>
        /// Setting this link places the status in the template's IssueStatuses backlink.
        /// </summary>
        public RealmIssueTemplate IssueTemplate { get; set; }

        public string IssueTemplateId { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public int Sort { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public IList<string> Tags { get; }

        public string Title { get; set; }
    }
}
