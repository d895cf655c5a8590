/*
 * Holds on/off flags that choose which details are shown, with creation and last change dates.
 * There is one group of flags for forms, one for processes, and separate flags for the drawing
 * title and the location title. There is no primary key, so Realm does not limit how many rows
 * exist.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.UserInterface
{
    public class RealmProcessDisplaySettings : RealmObject
    {
        public DateTimeOffset CreatedDate { get; set; }

        public DateTimeOffset LastModifiedDate { get; set; }

        public bool ShowDrawingTitle { get; set; }

        public bool ShowFormCreatedBy { get; set; }

        public bool ShowFormCreatedDate { get; set; }

        public bool ShowFormDocumentCount { get; set; }

        public bool ShowFormItemCount { get; set; }

        public bool ShowFormPercentage { get; set; }

        public bool ShowFormReceivedDate { get; set; }

        public bool ShowFormStatus { get; set; }

        public bool ShowFormTemplateTitle { get; set; }

        public bool ShowFormThumbnail { get; set; }

        public bool ShowLocationTitle { get; set; }

        /// <summary>
        /// The process flags mirror those of RealmIssueDisplaySettings one for one, from client id
        /// to title.
        /// </summary>
        public bool ShowProcessClientId { get; set; }

        public bool ShowProcessCreatedBy { get; set; }

        public bool ShowProcessCreatedDate { get; set; }

        public bool ShowProcessDocumentCount { get; set; }

        public bool ShowProcessItemCount { get; set; }

        public bool ShowProcessLabel { get; set; }

        public bool ShowProcessPercentage { get; set; }

        public bool ShowProcessReceivedDate { get; set; }

        public bool ShowProcessStatus { get; set; }

        public bool ShowProcessSubtitle { get; set; }

        public bool ShowProcessThumbnail { get; set; }

        public bool ShowProcessTitle { get; set; }
    }
}
