/*
 * Realm-persisted capture template tied to one RealmIssueTemplate through IssueTemplate and
 * IssueTemplateId, matching the form-template variant field for field under
 * IRealmExternalDataCaptureTemplate.
 */
using System;
using Data.RealmDatabase.Model.Issue;
using Realms;

namespace Data.RealmDatabase.Model.ExternalDataCapture
{
    public class RealmIssueTemplateExternalDataCaptureTemplate : RealmObject, IRealmEntity, IRealmExternalDataCaptureTemplate
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// SourceType and ExtractionConfigurations are plain strings; Realm applies no check to
        /// their values.
        /// </summary>
        public string ExtractionConfigurations { get; set; }

        public RealmIssueTemplate IssueTemplate { get; set; }

        public string IssueTemplateId { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public string SourceType { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Title { get; set; }
    }
}
