/*
 * Maps an issue profile tag DTO to a Realm tag and links the tag to its profile.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;

namespace Business.Extension
{
	static class IssueProfileTagExtensions
    {
        public static RealmIssueProfileTag ToDB(this SyncIssueProfileTagDTO issueProfileTagDTO, Func<string, RealmIssueProfile> issueProfileResolver)
        {
            issueProfileTagDTO.AssertNotNull(nameof(issueProfileTagDTO));
            // issueProfileResolver is invoked directly rather than through ?.Invoke, so callers
            // must pass a non-null resolver. Whatever it returns for the id, including null,
            // becomes IssueProfile.
            return new RealmIssueProfileTag
            {
                Id = issueProfileTagDTO.Id,
                CreatedDate = issueProfileTagDTO.CreatedDate,
                ReceivedDate = issueProfileTagDTO.ReceivedDate,
                SyncedDate = issueProfileTagDTO.SyncedDate,
                Title = issueProfileTagDTO.Title,
                IssueProfileId = issueProfileTagDTO.IssueProfileId,
                IssueProfile = issueProfileResolver(issueProfileTagDTO.IssueProfileId)
            };
        }
    }
}
