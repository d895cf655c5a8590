/*
 * Builds the Realm record for a user taking part in a form from its synced DTO. The participant
 * user, the form and the creator user and team are resolved through optional lookup delegates.
 */
using System;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Common.Extension;

namespace Business.Extension
{
    internal static class FormUserParticipantExtensions {

        public static RealmFormUserParticipant ToDB(this SyncFormUserParticipantDTO formUserParticipantDTO, 
            Func<string, RealmUser> userResolver, 
            Func<string, RealmTeam> teamResolver,
            Func<string, RealmForm> formResolver)
        {
            formUserParticipantDTO.AssertNotNull(nameof(formUserParticipantDTO));

			// userResolver resolves both the participant UserId and CreatedByUserId. Each resolver
			// call is null-conditional, so a missing delegate leaves its object null while the id
			// is still stored, and NeedSync is false.
			return new RealmFormUserParticipant
 			{
 				Id = formUserParticipantDTO.Id,

 				UserId = formUserParticipantDTO.UserId,
 				User = userResolver?.Invoke(formUserParticipantDTO.UserId),

 				FormId = formUserParticipantDTO.FormId,
 				Form = formResolver?.Invoke(formUserParticipantDTO.FormId),
 				
                CreatedDate = formUserParticipantDTO.CreatedDate,
                ReceivedDate = formUserParticipantDTO.ReceivedDate,
                SyncedDate = formUserParticipantDTO.SyncedDate,
               
                NeedSync = false,

                CreatedByUserId = formUserParticipantDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(formUserParticipantDTO.CreatedByUserId),
                CreatedByTeamId = formUserParticipantDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(formUserParticipantDTO.CreatedByTeamId)
             };
        }
    }
}
