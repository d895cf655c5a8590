/*
 * Realm-persisted capture template tied to one RealmFormTemplate, with SourceType and
 * ExtractionConfigurations kept as strings, and sharing IRealmExternalDataCaptureTemplate with its
 * issue-template counterpart.
 */
using System;
using Data.RealmDatabase.Model.Form;
using Realms;

namespace Data.RealmDatabase.Model.ExternalDataCapture
{
    public class RealmFormTemplateExternalDataCaptureTemplate : RealmObject, IRealmEntity, IRealmExternalDataCaptureTemplate
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Realm stores ExtractionConfigurations as one string and never inspects its content.
        /// </summary>
        public string ExtractionConfigurations { get; set; }

        public RealmFormTemplate FormTemplate { get; set; }

        public string FormTemplateId { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public string SourceType { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Title { get; set; }
    }
}
