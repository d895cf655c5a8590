/*
 * Converts a display template DTO into an embedded Realm display template. The four header slots
 * and each entry of the field template list are delegated to the ToDB overloads in
 * IssueDisplayFieldTemplateExtensions. The compiler chooses the overload for each call from the
 * static type of that DTO property.
 */
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;

namespace Business.Extension
{
	static class IssueDisplayTemplateExtensions
    {
        public static RealmEmbeddedIssueDisplayTemplate ToDB(this SyncIssueDisplayTemplateDTO issueDisplayTemplateDTO)
        {
            issueDisplayTemplateDTO.AssertNotNull(nameof(issueDisplayTemplateDTO));
            // Each header slot DTO goes straight into its ToDB, where AssertNotNull checks it, so
            // a missing header is not quietly turned into a null slot here.
            var issueDisplayTemplate = new RealmEmbeddedIssueDisplayTemplate
            {
                Id = issueDisplayTemplateDTO.Id,
                Icon = issueDisplayTemplateDTO.Icon,
                CustomPositioning = issueDisplayTemplateDTO.CustomPositioning,
                PlanViewerPreview = issueDisplayTemplateDTO.PlanViewerPreview,
                LabelIssueHeaderFieldTemplate = issueDisplayTemplateDTO.LabelIssueHeaderFieldTemplate.ToDB(),
                SubtitleIssueHeaderFieldTemplate = issueDisplayTemplateDTO.SubtitleIssueHeaderFieldTemplate.ToDB(),
                ThumbnailIssueHeaderFieldTemplate = issueDisplayTemplateDTO.ThumbnailIssueHeaderFieldTemplate.ToDB(),
                TitleIssueHeaderFieldTemplate = issueDisplayTemplateDTO.TitleIssueHeaderFieldTemplate.ToDB(),
            };

			// Field templates are appended in the DTO's order, and the list must be non-null
			// because foreach dereferences it.
			foreach (var issueDisplayFieldTemplateDTO in issueDisplayTemplateDTO.IssueDisplayFieldTemplates) {
                issueDisplayTemplate.IssueDisplayFieldTemplates.Add(issueDisplayFieldTemplateDTO.ToDB());
            }

            return issueDisplayTemplate;
        }
    }
}
