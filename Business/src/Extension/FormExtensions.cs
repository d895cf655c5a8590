/*
 * Maps a synced form DTO onto a Realm form record. It copies ids, dates, template code and rank,
 * and resolves the template, profile, process, creator user and creator team through delegates
 * supplied by the caller.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.DrillDown;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;

namespace Business.Extension
{
    internal static class FormExtensions {
        /// <summary>
        /// Every resolver is called with the matching id from the DTO and may be null, which leaves
        /// the navigation property null while the id is still stored. For example, a null
        /// processResolver leaves Process null while ProcessId keeps the DTO value.
        /// </summary>
        public static RealmForm ToDB(this SyncFormDTO formDTO,
            Func<string, RealmFormTemplate> formTemplateResolver,
            Func<string, RealmFormProfile> formProfileResolver,           
            Func<string, RealmProcess> processResolver,
            Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver)
        {
            formDTO.AssertNotNull(nameof(formDTO));

            // NeedSync is false for forms built from sync data. FormTemplateCode is copied from
            // the DTO next to the resolved FormTemplate, not read from it.
            return new RealmForm
            {
                Id = formDTO.Id,
                FormTemplateId = formDTO.FormTemplateId,
                FormProfileId = formDTO.FormProfileId,
                CreatedDate = formDTO.CreatedDate,
                ReceivedDate = formDTO.ReceivedDate,
                SyncedDate = formDTO.SyncedDate,
                
                ProcessId = formDTO.ProcessId,
                
                FormTemplate = formTemplateResolver?.Invoke(formDTO.FormTemplateId),
                FormTemplateCode = formDTO.FormTemplateCode,
                FormProfile = formProfileResolver?.Invoke(formDTO.FormProfileId),
                Process = processResolver?.Invoke(formDTO.ProcessId),
                
                CreatedByUserId = formDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(formDTO.CreatedByUserId),
                CreatedByTeamId = formDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(formDTO.CreatedByTeamId),
                Rank = formDTO.Rank,

                NeedSync = false
            };
        }
    }

}
