/*
 * Converts a synced dashboard DTO into a RealmDashboard. It copies the display, sort, attribute
 * and external fields and the dates, and it resolves the creating user and team through
 * caller-supplied lookups keyed by the DTO's ids. Tags are appended after the object is built.
 */
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Dashboard;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using System;

namespace Business.Extension
{
    internal static class DashboardExtensions
    {
        public static RealmDashboard ToDB(this SyncDashboardDTO dashboardDTO, Func<string, RealmUser> userResolver, Func<string, RealmTeam> teamResolver)
        {
            dashboardDTO.AssertNotNull(nameof(dashboardDTO));

            // Both resolvers are called directly, with no null check, so callers must pass
            // non-null delegates. Whatever they return for an id, null included, is stored next to
            // that raw id.
            var dashboard = new RealmDashboard()
            {
                Id = dashboardDTO.Id,
                Title = dashboardDTO.Title,
                Type = dashboardDTO.Type,
                Sort = dashboardDTO.Sort,
                Attributes = dashboardDTO.Attributes,
                ExternalMeta = dashboardDTO.ExternalMeta,
                ExternalReference = dashboardDTO.ExternalReference,
                CreatedDate = new DateTimeOffset(dashboardDTO.CreatedDate),
                ReceivedDate = new DateTimeOffset(dashboardDTO.ReceivedDate),
                SyncedDate = new DateTimeOffset(dashboardDTO.SyncedDate),
                CreatedByUserId = dashboardDTO.CreatedByUserId,
                CreatedByUser = userResolver(dashboardDTO.CreatedByUserId),
                CreatedByTeamId = dashboardDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver(dashboardDTO.CreatedByTeamId)
            };

            // Tags must be non-null here. Each tag is added, in order, to the new dashboard's Tags
            // collection.
            foreach (var tag in dashboardDTO.Tags)
            {
                dashboard.Tags.Add(tag);
            }

            return dashboard;
        }
    }
}
