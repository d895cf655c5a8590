/*
 * Maps a synced issue DTO to a Realm issue, copying position, numbering and dates. Drawing,
 * location, user, team, profile and template links are resolved through optional delegates. A null
 * resolver leaves its link null while the id is still stored. The result has NeedSync false and is
 * returned without being added to any realm.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;

namespace Business.Extension
{
	static class IssueExtensions
    {
        public static RealmIssue ToDB(this SyncIssueDTO issueDTO,
            Func<string, RealmDrawing> drawingResolver, Func<string, RealmLocation> locationResolver, 
            Func<string, RealmUser> userResolver, Func<string, RealmTeam> teamResolver, 
            Func<string, RealmIssueProfile> issueProfileResolver, Func<string, RealmIssueTemplate> issueTemplateResolver)
        {
            issueDTO.AssertNotNull(nameof(issueDTO));
            // CreatedByTeam is the one link guarded on its id as well. A null or empty
            // CreatedByTeamId skips teamResolver entirely, so an issue with no creating team gets
            // CreatedByTeam null without any lookup. Every other id, even an empty one, is passed
            // to its resolver as it is.
            return new RealmIssue
            {
                Id = issueDTO.Id,
                X = issueDTO.X,
                Y = issueDTO.Y,
                ClientId = issueDTO.ClientId,
                DrawingId = issueDTO.DrawingId,
                Drawing = drawingResolver?.Invoke(issueDTO.DrawingId),
                SyncedDate = issueDTO.SyncedDate,
                ReceivedDate = issueDTO.ReceivedDate,
                CreatedDate = issueDTO.CreatedDate,
                CreatedByUserId = issueDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(issueDTO.CreatedByUserId),
                CreatedByTeamId = issueDTO.CreatedByTeamId,
                CreatedByTeam = string.IsNullOrEmpty(issueDTO.CreatedByTeamId) ? null : teamResolver?.Invoke(issueDTO.CreatedByTeamId),
                LocationId = issueDTO.LocationId,
                Location = locationResolver?.Invoke(issueDTO.LocationId),
                Number = issueDTO.Number,
                IssueProfileId = issueDTO.IssueProfileId,
                IssueProfile = issueProfileResolver?.Invoke(issueDTO.IssueProfileId),
                IssueTemplateId = issueDTO.IssueTemplateId,
                IssueTemplate = issueTemplateResolver?.Invoke(issueDTO.IssueTemplateId),
                IssueTemplateCode = issueDTO.IssueTemplateCode,
                NeedSync = false
            };
        }
    }
}
