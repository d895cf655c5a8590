/*
 * Converts an issue template DTO into a Realm template, resolving its subcategory through an
 * optional delegate. The nested display template is converted with IssueDisplayTemplateExtensions
 * before the tags are copied.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Category;
using Data.RealmDatabase.Model.Issue;

namespace Business.Extension
{
	static class IssueTemplateExtensions
    {
        public static RealmIssueTemplate ToDB(this SyncIssueTemplateDTO issueTemplateDTO, Func<string, RealmSubcategory> subcategoryResolver)
        {
            issueTemplateDTO.AssertNotNull(nameof(issueTemplateDTO));
            // IssueDisplayTemplate is passed straight into its ToDB, where AssertNotNull checks
            // it, so a null display template is not turned into a null link here.
            var issueTemplate = new RealmIssueTemplate
            {
                Id = issueTemplateDTO.Id,
                Code = issueTemplateDTO.Code,
                Current = issueTemplateDTO.Current,
                IsPublished = issueTemplateDTO.IsPublished,
                PublishMessage = issueTemplateDTO.PublishMessage,
                CreatedDate = issueTemplateDTO.CreatedDate,
                ReceivedDate = issueTemplateDTO.ReceivedDate,
                SyncedDate = issueTemplateDTO.SyncedDate,
                SubcategoryId = issueTemplateDTO.SubcategoryId,
                Subcategory = subcategoryResolver?.Invoke(issueTemplateDTO.SubcategoryId),
                Title = issueTemplateDTO.Title,
                IssueDisplayTemplate = issueTemplateDTO.IssueDisplayTemplate.ToDB()

            };

            // Tags must be non-null for the loop, and each tag is appended in order to the
            // template's own collection.
            foreach(var tag in issueTemplateDTO.Tags) {
                issueTemplate.Tags.Add(tag);
            }

            return issueTemplate;
        }
    }
}
