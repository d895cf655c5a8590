/*
 * Maps a synced form profile onto its Realm model, copying title, template code, process profile
 * id and dates, and resolving only the creator user and team.
 */
using System;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Common.Extension;

namespace Business.Extension
{
    internal static class FormProfileExtensions {

        public static RealmFormProfile ToDB(this SyncFormProfileDTO formProfileDTO,
            Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver)
        {
            formProfileDTO.AssertNotNull(nameof(formProfileDTO));
            // ProcessProfileId and FormTemplateCode are stored as plain values with no resolver,
            // so no related objects are attached for them. A null userResolver or teamResolver
            // leaves CreatedByUser or CreatedByTeam null with the ids still set. NeedSync is not
            // assigned here.
            return new RealmFormProfile
            {
                Id = formProfileDTO.Id,
                FormTemplateCode = formProfileDTO.FormTemplateCode,
                
                Title = formProfileDTO.Title,
                
                CreatedDate = formProfileDTO.CreatedDate,
                ReceivedDate = formProfileDTO.ReceivedDate,
                SyncedDate = formProfileDTO.SyncedDate,
                
                ProcessProfileId = formProfileDTO.ProcessProfileId,
                
                CreatedByUserId = formProfileDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(formProfileDTO.CreatedByUserId),
                CreatedByTeamId = formProfileDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(formProfileDTO.CreatedByTeamId),
            };
        }
    }
}
