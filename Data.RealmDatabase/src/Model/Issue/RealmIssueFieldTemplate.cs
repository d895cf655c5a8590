/*
 * Persisted Realm definition of one field on an issue template, with type, placement, ordering and
 * whether it is mandatory.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Issue
{
    public class RealmIssueFieldTemplate : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Attributes { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public string FieldBox { get; set; }

        public string FieldType { get; set; }

        public RealmIssueTemplate IssueTemplate { get; set; }

        public string IssueTemplateId { get; set; }

        public bool Mandatory { get; set; }

        public string Property { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        /// <summary>
        /// Only an integer is stored; this class does not enforce uniqueness or ordering of Sort.
        /// </summary>
        public int Sort { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        /// <summary>
        /// A single string here, while the other templates keep Tags as a Realm list.
        /// </summary>
        public string Tags { get; set; }

        public string Type { get; set; }

        public string VersionReference { get; set; }
    }
}
