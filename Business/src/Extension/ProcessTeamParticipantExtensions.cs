/*
 * Maps a synced team participant DTO to a Realm record that links a team to a process and records
 * who created the link. The team, process, creator user and creator team come from optional lookup
 * functions.
 */
namespace Business.Extension
{
    using System;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Process;
    using Data.RealmDatabase.Model.Team;
    using Data.RealmDatabase.Model.User;

    internal static class ProcessTeamParticipantExtensions
    {
        public static RealmProcessTeamParticipant ToDB(
            this SyncProcessTeamParticipantDTO processTeamParticipantDTO,
            Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver,
            Func<string, RealmProcess> processResolver)
        {
            processTeamParticipantDTO.AssertNotNull(nameof(processTeamParticipantDTO));

            // The team resolver is called twice, once for the participating TeamId and once for
            // CreatedByTeamId, and these may be different teams. A null resolver leaves its links
            // null, the ids are still copied, and NeedSync starts false.
            return new RealmProcessTeamParticipant()
            {
                Id = processTeamParticipantDTO.Id,
                TeamId = processTeamParticipantDTO.TeamId,
                Team = teamResolver?.Invoke(processTeamParticipantDTO.TeamId),
                ProcessId = processTeamParticipantDTO.ProcessId,
                Process = processResolver?.Invoke(processTeamParticipantDTO.ProcessId),
                CreatedDate = processTeamParticipantDTO.CreatedDate,
                ReceivedDate = processTeamParticipantDTO.ReceivedDate,
                SyncedDate = processTeamParticipantDTO.SyncedDate,
                NeedSync = false,
                CreatedByUserId = processTeamParticipantDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(processTeamParticipantDTO.CreatedByUserId),
                CreatedByTeamId = processTeamParticipantDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(processTeamParticipantDTO.CreatedByTeamId),
            };
        }
    }
}
