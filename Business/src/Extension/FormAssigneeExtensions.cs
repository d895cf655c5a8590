/*
 * Builds the Realm form-assignee model from a synced DTO. The form, team, creator user and creator
 * team are resolved through lookup delegates, and then the assigned user ids are copied together
 * with their resolved users.
 */
using System;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Common.Extension;

namespace Business.Extension
{
    internal static class FormAssigneeExtensions
    {
        public static RealmFormAssignee ToDB(this SyncFormAssigneeDTO formAssigneeDTO, 
            Func<string, RealmUser> userResolver, 
            Func<string, RealmTeam> teamResolver,
            Func<string, RealmForm> formResolver)
        {
            formAssigneeDTO.AssertNotNull(nameof(formAssigneeDTO));
            // Team is looked up only for a non-empty TeamId, so an assignee without a team gets a
            // null Team and no resolver call. NeedSync starts false for data converted from a sync
            // DTO.
            var formAssignee = new RealmFormAssignee
            {
                Id = formAssigneeDTO.Id,

                CreatedDate = formAssigneeDTO.CreatedDate,
                ReceivedDate = formAssigneeDTO.ReceivedDate,
                SyncedDate = formAssigneeDTO.SyncedDate,

                TeamId = formAssigneeDTO.TeamId,
                Team = !string.IsNullOrEmpty(formAssigneeDTO.TeamId) ? teamResolver?.Invoke(formAssigneeDTO.TeamId) : null,

                FormId = formAssigneeDTO.FormId,
                Form = formResolver?.Invoke(formAssigneeDTO.FormId),

                NeedSync = false,

                CreatedByUserId = formAssigneeDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(formAssigneeDTO.CreatedByUserId),
                CreatedByTeamId = formAssigneeDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(formAssigneeDTO.CreatedByTeamId)
            };
           
            // UserIds is enumerated without a null check, so the DTO must supply a list. Each id
            // adds one entry to UserIds and one to Users, which keeps both lists the same length
            // and order; the Users entry is null when userResolver is null.
            foreach (var userId in formAssigneeDTO.UserIds)
            {
            	formAssignee.UserIds.Add(userId);
            	formAssignee.Users.Add(userResolver?.Invoke(userId));
            }	           

            return formAssignee;
        }
    }
}
