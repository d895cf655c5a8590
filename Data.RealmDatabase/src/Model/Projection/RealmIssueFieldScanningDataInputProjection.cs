/*
 * Stores one scanning data input on an issue field, keyed by Id and tied to its issue and issue
 * field history entry through id strings. It also keeps that history entry's value as text and the
 * scan and data input details as JSON.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Projection
{
    public class RealmIssueFieldScanningDataInputProjection : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public string DataInputInfoJson { get; set; }

        public string DataInputTypes { get; set; }

        public string Extra { get; set; }

        public string IssueFieldHistoryId { get; set; }

        public string IssueFieldHistoryValue { get; set; }

        public string IssueId { get; set; }

        public string MetaDataDataInputInfoJson { get; set; }

        public DateTimeOffset? ReceivedDate { get; set; }

        public string ScanningContentHash { get; set; }

        public string ScanningInfoJson { get; set; }

        public string ScanningType { get; set; }
    }
}
