/*
 * Builds a Realm issue profile from its sync DTO, copying code, digit count, title and dates and
 * resolving the creating user and team through optional delegates.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;

namespace Business.Extension
{
	static class IssueProfileExtensions
    {
        public static RealmIssueProfile ToDB(this SyncIssueProfileDTO issueProfileDTO, Func<string, RealmUser> userResolver, Func<string, RealmTeam> teamResolver)
        {
            issueProfileDTO.AssertNotNull(nameof(issueProfileDTO));
            // A null resolver leaves the matching link null but keeps its id. IssueTemplateCode is
            // copied as text only; no template object is resolved from it.
            return new RealmIssueProfile
            {
                Id = issueProfileDTO.Id,
                Code = issueProfileDTO.Code,
                Digits = issueProfileDTO.Digits,
                IssueTemplateCode = issueProfileDTO.IssueTemplateCode,
                Current = issueProfileDTO.Current,
                CreatedDate = issueProfileDTO.CreatedDate,
                ReceivedDate = issueProfileDTO.ReceivedDate,
                SyncedDate = issueProfileDTO.SyncedDate,
                Title = issueProfileDTO.Title,
                CreatedByUserId = issueProfileDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(issueProfileDTO.CreatedByUserId),
                CreatedByTeamId = issueProfileDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(issueProfileDTO.CreatedByTeamId)
            };
        }
    }
}
