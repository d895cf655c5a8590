/*
 * Turns a synced form subscriber into its Realm model, linking the subscribing user and the form
 * and recording who created the subscription.
 */
using System;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Common.Extension;

namespace Business.Extension
{
    internal static class FormSubscriberExtensions
    {
        public static RealmFormSubscriber ToDB(this SyncFormSubscriberDTO formSubscriberDTO, 
            Func<string, RealmUser> userResolver, 
            Func<string, RealmTeam> teamResolver,
            Func<string, RealmForm> formResolver)
        {
            formSubscriberDTO.AssertNotNull(nameof(formSubscriberDTO));

			// User and Form are resolved with direct Invoke calls, so userResolver and
			// formResolver must not be null, while the creator user and team use null-conditional
			// calls. The same userResolver serves both UserId and CreatedByUserId, so it is called
			// twice, and NeedSync is false.
			return new RealmFormSubscriber
 			{
 				Id = formSubscriberDTO.Id,

 				UserId = formSubscriberDTO.UserId,
 				User = userResolver.Invoke(formSubscriberDTO.UserId),

 				FormId = formSubscriberDTO.FormId,
 				Form = formResolver.Invoke(formSubscriberDTO.FormId),
 				
                CreatedDate = formSubscriberDTO.CreatedDate,
                ReceivedDate = formSubscriberDTO.ReceivedDate,
                SyncedDate = formSubscriberDTO.SyncedDate,
              

                NeedSync = false,
                
                CreatedByUserId = formSubscriberDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(formSubscriberDTO.CreatedByUserId),
                CreatedByTeamId = formSubscriberDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(formSubscriberDTO.CreatedByTeamId)
             };
        }

}
}
