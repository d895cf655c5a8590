/*
 * Builds the Realm record for a team taking part in a form from its synced DTO. The participating
 * team, the form and the creator are resolved through optional delegates.
 */
using System;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Common.Extension;

namespace Business.Extension
{
    internal static class FormTeamParticipantExtensions {
        public static RealmFormTeamParticipant ToDB(this SyncFormTeamParticipantDTO formTeamParticipantDTO, 
            Func<string, RealmUser> userResolver, 
            Func<string, RealmTeam> teamResolver,
            Func<string, RealmForm> formResolver)
        {
            formTeamParticipantDTO.AssertNotNull(nameof(formTeamParticipantDTO));

			// teamResolver is called twice, once for the participating TeamId and once for
			// CreatedByTeamId, which are separate ids. Any resolver left null only leaves its
			// object null while the id is kept, and NeedSync is false.
			return new RealmFormTeamParticipant
 			{
 				Id = formTeamParticipantDTO.Id,

 				TeamId = formTeamParticipantDTO.TeamId,
 				Team = teamResolver?.Invoke(formTeamParticipantDTO.TeamId),

 				FormId = formTeamParticipantDTO.FormId,
 				Form = formResolver?.Invoke(formTeamParticipantDTO.FormId),
 				
                CreatedDate = formTeamParticipantDTO.CreatedDate,
                ReceivedDate = formTeamParticipantDTO.ReceivedDate,
                SyncedDate = formTeamParticipantDTO.SyncedDate,
               
                NeedSync = false,

                CreatedByUserId = formTeamParticipantDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(formTeamParticipantDTO.CreatedByUserId),
                CreatedByTeamId = formTeamParticipantDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(formTeamParticipantDTO.CreatedByTeamId)
             };
        }
    }
}
