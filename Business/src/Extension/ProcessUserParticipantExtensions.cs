/*
 * Maps a synced user participant DTO to a Realm record that links a user to a process, together
 * with the creator user and team. The links are filled from optional lookup functions.
 */
namespace Business.Extension
{
    using System;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Process;
    using Data.RealmDatabase.Model.Team;
    using Data.RealmDatabase.Model.User;

    internal static class ProcessUserParticipantExtensions
    {
        public static RealmProcessUserParticipant ToDB(
            this SyncProcessUserParticipantDTO processUserParticipantDTO,
            Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver,
            Func<string, RealmProcess> processResolver)
        {
            processUserParticipantDTO.AssertNotNull(nameof(processUserParticipantDTO));

            // The user resolver serves both the participant (UserId) and the creator
            // (CreatedByUserId), so it is invoked twice and the two results may be the same user.
            // A null resolver leaves both user links null while the ids are kept. NeedSync starts
            // false.
            return new RealmProcessUserParticipant()
            {
                Id = processUserParticipantDTO.Id,
                UserId = processUserParticipantDTO.UserId,
                User = userResolver?.Invoke(processUserParticipantDTO.UserId),
                ProcessId = processUserParticipantDTO.ProcessId,
                Process = processResolver?.Invoke(processUserParticipantDTO.ProcessId),
                CreatedDate = processUserParticipantDTO.CreatedDate,
                ReceivedDate = processUserParticipantDTO.ReceivedDate,
                SyncedDate = processUserParticipantDTO.SyncedDate,
                NeedSync = false,
                CreatedByUserId = processUserParticipantDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(processUserParticipantDTO.CreatedByUserId),
                CreatedByTeamId = processUserParticipantDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(processUserParticipantDTO.CreatedByTeamId),
            };
        }
    }
}
