/*
 * Builds a Realm process profile from its sync DTO, copying the title, code, digit count, template
 * code and Current flag, and resolving the creator user and team through optional lookups.
 */
namespace Business.Extension
{
    using System;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Process;
    using Data.RealmDatabase.Model.Team;
    using Data.RealmDatabase.Model.User;

    internal static class ProcessProfileExtensions
    {
        public static RealmProcessProfile ToDB(
            this SyncProcessProfileDTO processProfileDTO,
            Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver)
        {
            processProfileDTO.AssertNotNull(nameof(processProfileDTO));

            // Both resolvers are null-conditional, so passing null leaves CreatedByUser or
            // CreatedByTeam null while the matching id is still stored. No NeedSync value is
            // assigned here, so it keeps the model's default.
            return new RealmProcessProfile()
            {
                Id = processProfileDTO.Id,
                Title = processProfileDTO.Title,
                Code = processProfileDTO.Code,
                Digits = processProfileDTO.Digits,
                ProcessTemplateCode = processProfileDTO.ProcessTemplateCode,
                Current = processProfileDTO.Current,
                CreatedDate = processProfileDTO.CreatedDate,
                ReceivedDate = processProfileDTO.ReceivedDate,
                SyncedDate = processProfileDTO.SyncedDate,
                CreatedByUserId = processProfileDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(processProfileDTO.CreatedByUserId),
                CreatedByTeamId = processProfileDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(processProfileDTO.CreatedByTeamId),
            };
        }
    }
}
