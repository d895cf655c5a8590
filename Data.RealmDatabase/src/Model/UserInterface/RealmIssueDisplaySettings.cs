/*
 * Holds on/off flags that choose which details of an issue are shown, such as title, status,
 * thumbnail, percentage and counts, along with creation and last change dates. There is no primary
 * key, so Realm does not limit how many of these rows exist.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.UserInterface
{
    public class RealmIssueDisplaySettings : RealmObject
    {
        public DateTimeOffset CreatedDate { get; set; }

        public DateTimeOffset LastModifiedDate { get; set; }

        public bool ShowDrawingTitle { get; set; }

        public bool ShowIssueClientId { get; set; }

        public bool ShowIssueCreatedBy { get; set; }

        public bool ShowIssueCreatedDate { get; set; }

        public bool ShowIssueDocumentCount { get; set; }

        public bool ShowIssueItemCount { get; set; }

        public bool ShowIssueLabel { get; set; }

        public bool ShowIssuePercentage { get; set; }

        public bool ShowIssueReceivedDate { get; set; }

        public bool ShowIssueStatus { get; set; }

        public bool ShowIssueSubtitle { get; set; }

        public bool ShowIssueThumbnail { get; set; }

        public bool ShowIssueTitle { get; set; }

        public bool ShowLocationTitle { get; set; }
    }
}
