/*
 * Maps a synced process controller DTO onto a new Realm record, resolving its creator user,
 * creator team, controlled process and assigned team through optional lookup functions.
 */
namespace Business.Extension
{
    using System;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Process;
    using Data.RealmDatabase.Model.Team;
    using Data.RealmDatabase.Model.User;

    internal static class ProcessControllerExtensions
    {
        public static RealmProcessController ToDB(
            this SyncProcessControllerDTO processControllerDTO,
            Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver,
            Func<string, RealmProcess> processResolver)
        {
            processControllerDTO.AssertNotNull(nameof(processControllerDTO));

            // The team resolver serves two links: CreatedByTeam from CreatedByTeamId and Team from
            // TeamId. A null resolver makes its links null while the id fields are still copied.
            // NeedSync starts false for every record built here.
            return new RealmProcessController()
            {
                Id = processControllerDTO.Id,
                CreatedDate = processControllerDTO.CreatedDate,
                ReceivedDate = processControllerDTO.ReceivedDate,
                SyncedDate = processControllerDTO.SyncedDate,
                CreatedByUserId = processControllerDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(processControllerDTO.CreatedByUserId),
                CreatedByTeamId = processControllerDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(processControllerDTO.CreatedByTeamId),
                ProcessId = processControllerDTO.ProcessId,
                Process = processResolver?.Invoke(processControllerDTO.ProcessId),
                Team = teamResolver?.Invoke(processControllerDTO.TeamId),
                TeamId = processControllerDTO.TeamId,
                NeedSync = false,
            };
        }
    }
}
