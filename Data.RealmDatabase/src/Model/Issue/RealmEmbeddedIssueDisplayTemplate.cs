/*
 * Embedded Realm layout for issue display, owned by a single parent object and deleted with it.
 */
using System.Collections.Generic;
using Realms;

namespace Data.RealmDatabase.Model.Issue
{
    public class RealmEmbeddedIssueDisplayTemplate : EmbeddedObject, IRealmEntity
    {
        public string Id { get; set; }

        public bool CustomPositioning { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// Realm owns this getter-only list; its entries are embedded and belong to this template
        /// alone.
        /// </summary>
        public IList<RealmEmbeddedIssueDisplayFieldTemplate> IssueDisplayFieldTemplates { get; }

        /// <summary>
        /// The four header slots share one embedded type, and any of them may be null when that
        /// slot is unset.
        /// </summary>
        public RealmEmbeddedIssueHeaderDisplayFieldTemplate LabelIssueHeaderFieldTemplate { get; set; }

        public bool PlanViewerPreview { get; set; }

        public RealmEmbeddedIssueHeaderDisplayFieldTemplate SubtitleIssueHeaderFieldTemplate { get; set; }

        public RealmEmbeddedIssueHeaderDisplayFieldTemplate ThumbnailIssueHeaderFieldTemplate { get; set; }

        public RealmEmbeddedIssueHeaderDisplayFieldTemplate TitleIssueHeaderFieldTemplate { get; set; }
    }
}
