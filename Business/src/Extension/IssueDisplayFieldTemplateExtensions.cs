/*
 * Two ToDB overloads map display field template DTOs into embedded Realm objects by copying plain
 * values, with no resolvers involved. The C# compiler picks between them by the DTO's static type,
 * and the two produce different embedded types.
 */
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;

namespace Business.Extension
{
	static class IssueDisplayFieldTemplateExtensions
    {
        /// <summary>
        /// Copies Sort together with the id, attributes and field type.
        /// </summary>
        public static RealmEmbeddedIssueDisplayFieldTemplate ToDB(this SyncIssueDisplayFieldIconTemplateDTO issueDisplayFieldTemplateDTO)
        {
            issueDisplayFieldTemplateDTO.AssertNotNull(nameof(issueDisplayFieldTemplateDTO));
            return new RealmEmbeddedIssueDisplayFieldTemplate
            {
                Id = issueDisplayFieldTemplateDTO.Id,
                Attributes = issueDisplayFieldTemplateDTO.Attributes,
                FieldType = issueDisplayFieldTemplateDTO.FieldType,
                Sort = issueDisplayFieldTemplateDTO.Sort
            };
        }

        /// <summary>
        /// Unlike the overload above, Sort is not copied into the header object.
        /// </summary>
        public static RealmEmbeddedIssueHeaderDisplayFieldTemplate ToDB(this SyncIssueDisplayFieldTemplateDTO issueDisplayFieldTemplateDTO)
        {
            issueDisplayFieldTemplateDTO.AssertNotNull(nameof(issueDisplayFieldTemplateDTO));
            return new RealmEmbeddedIssueHeaderDisplayFieldTemplate
            {
                Id = issueDisplayFieldTemplateDTO.Id,
                Attributes = issueDisplayFieldTemplateDTO.Attributes,
                FieldType = issueDisplayFieldTemplateDTO.FieldType
            };
        }
    }
}
