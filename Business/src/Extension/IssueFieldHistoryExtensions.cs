/*
 * Converts a field history DTO into a Realm field history record. The issue is resolved first
 * because it can supply the template: when the DTO names no template, the issue's own
 * IssueTemplate is used. The image resource link is set only when the DTO carries a non-empty
 * resource id.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;

namespace Business.Extension
{
	static class IssueFieldHistoryExtensions
    {
        public static RealmIssueFieldHistory ToDB(this SyncIssueFieldHistoryDTO issueFieldHistoryDTO,
            Func<string, RealmIssueTemplate> issueTemplateResolver, Func<string, RealmIssue> issueResolver, Func<string,
                RealmIssueFieldTemplate> issueFieldTemplateResolver, Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver, Func<string, RealmResource> resourceResolver)
        {
            // Variables binding
            issueFieldHistoryDTO.AssertNotNull(nameof(issueFieldHistoryDTO));
            // The issue is resolved once and reused both for the template fallback below and for
            // the Issue link.
            var issue = issueResolver?.Invoke(issueFieldHistoryDTO.IssueId);
            // Example: with IssueTemplateId empty and a resolved issue whose template is T,
            // template becomes T. With IssueTemplateId set, the resolver decides alone and the
            // issue is not consulted. If neither path yields a template, template is null.
            var template = string.IsNullOrEmpty(issueFieldHistoryDTO.IssueTemplateId) ? issue?.IssueTemplate : issueTemplateResolver?.Invoke(issueFieldHistoryDTO.IssueTemplateId);

            // IssueTemplateId prefers the chosen template's id over the DTO's value, so a template
            // taken from the issue also fills in its id. An empty image resource id is stored as
            // null. Otherwise resourceResolver is called without a null check, so it must be
            // supplied whenever an image id is present.
            return new RealmIssueFieldHistory
            {
                Id = issueFieldHistoryDTO.Id,
                CreatedDate = issueFieldHistoryDTO.CreatedDate,
                ReceivedDate = issueFieldHistoryDTO.ReceivedDate,
                SyncedDate = issueFieldHistoryDTO.SyncedDate,
                IssueTemplateId = template?.Id ?? issueFieldHistoryDTO.IssueTemplateId,
                IssueTemplate = template,
                CreatedByUserId = issueFieldHistoryDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(issueFieldHistoryDTO.CreatedByUserId),
                CreatedByTeamId = issueFieldHistoryDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(issueFieldHistoryDTO.CreatedByTeamId),
                IssueId = issueFieldHistoryDTO.IssueId,
                Issue = issue,
                IssueFieldTemplateId = issueFieldHistoryDTO.IssueFieldTemplateId,
                IssueFieldTemplate = issueFieldTemplateResolver?.Invoke(issueFieldHistoryDTO.IssueFieldTemplateId),
                IssueFieldVersionReference = issueFieldHistoryDTO.IssueFieldVersionReference,
                Meta = issueFieldHistoryDTO.Meta,
                Value = issueFieldHistoryDTO.Value,
                NeedSync = false,
                FieldHistoryImageResourceId = string.IsNullOrEmpty(issueFieldHistoryDTO.FieldHistoryImageResourceId) ? null : issueFieldHistoryDTO.FieldHistoryImageResourceId,
                FieldHistoryImage = string.IsNullOrEmpty(issueFieldHistoryDTO.FieldHistoryImageResourceId) ? null : resourceResolver(issueFieldHistoryDTO.FieldHistoryImageResourceId)
            };
        }
    }
}
