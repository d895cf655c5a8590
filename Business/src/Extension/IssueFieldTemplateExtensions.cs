/*
 * Maps a field template DTO to a Realm field template, copying its settings and linking the owning
 * issue template through an optional resolver. A null resolver leaves IssueTemplate null while
 * IssueTemplateId is still stored.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;

namespace Business.Extension
{
	static class IssueFieldTemplateExtensions
    {
        public static RealmIssueFieldTemplate ToDB(this SyncIssueFieldTemplateDTO issueFieldTemplateDTO, Func<string, RealmIssueTemplate> issueTemplateResolver)
        {
            issueFieldTemplateDTO.AssertNotNull(nameof(issueFieldTemplateDTO));
            // The DTO's plural FieldBoxes feeds the singular FieldBox. Tags and Attributes are
            // assigned as whole values rather than added item by item.
            return new RealmIssueFieldTemplate
            {
                Id = issueFieldTemplateDTO.Id,
                CreatedDate = issueFieldTemplateDTO.CreatedDate,
                ReceivedDate = issueFieldTemplateDTO.ReceivedDate,
                SyncedDate = issueFieldTemplateDTO.SyncedDate,
                Sort = issueFieldTemplateDTO.Sort,
                IssueTemplateId = issueFieldTemplateDTO.IssueTemplateId,
                IssueTemplate = issueTemplateResolver?.Invoke(issueFieldTemplateDTO.IssueTemplateId),
                Attributes = issueFieldTemplateDTO.Attributes,
                FieldBox = issueFieldTemplateDTO.FieldBoxes,
                FieldType = issueFieldTemplateDTO.FieldType,
                Mandatory = issueFieldTemplateDTO.Mandatory,
                Property = issueFieldTemplateDTO.Property,
                Type = issueFieldTemplateDTO.Type,
                Tags = issueFieldTemplateDTO.Tags,
                VersionReference = issueFieldTemplateDTO.VersionReference
            };
        }
    }
}
