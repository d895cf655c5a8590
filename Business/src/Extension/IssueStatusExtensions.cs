/*
 * Converts an issue status DTO into a Realm status, copying its flags, color and sort order and
 * resolving the owning template through an optional delegate. After the object is built, both tag
 * lists are copied item by item into its own collections.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;

namespace Business.Extension
{
	static class IssueStatusExtensions
    {
        public static RealmIssueStatus ToDB(this SyncIssueStatusDTO issueStatusDTO, Func<string, RealmIssueTemplate> issueTemplateResolver)
        {
            issueStatusDTO.AssertNotNull(nameof(issueStatusDTO));
            var issueStatus = new RealmIssueStatus
            {
                Id = issueStatusDTO.Id,
                Title = issueStatusDTO.Title,
                CreatedDate = issueStatusDTO.CreatedDate,
                ReceivedDate = issueStatusDTO.ReceivedDate,
                SyncedDate = issueStatusDTO.SyncedDate,
                Color = issueStatusDTO.Color,
                Sort = issueStatusDTO.Sort,
                IsInitial = issueStatusDTO.IsInitial,
                IsTerminal = issueStatusDTO.IsTerminal,
                IsDraft = issueStatusDTO.IsDraft,
                IsPassed = issueStatusDTO.IsPassed,
                IssueTemplateId = issueStatusDTO.IssueTemplateId,
                IssueTemplate = issueTemplateResolver?.Invoke(issueStatusDTO.IssueTemplateId),
                ConditionalEditing = issueStatusDTO.ConditionalEditing
            };

	        // EditableIssueFieldTags and Tags are iterated without a null check, so the DTO must
	        // carry both lists. An empty list leaves the matching collection as the new object
	        // created it.
	        foreach(var editable in issueStatusDTO.EditableIssueFieldTags)
	        {
		        issueStatus.EditableIssueFieldTags.Add(editable);
			}

	        foreach (var tag in issueStatusDTO.Tags) {
		        issueStatus.Tags.Add(tag);
	        }
	        

			return issueStatus;
        }
    }
}
