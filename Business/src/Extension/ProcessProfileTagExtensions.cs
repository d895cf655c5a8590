/*
 * Creates a Realm process profile tag from its sync DTO and links it to its process profile.
 */
namespace Business.Extension
{
    using System;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Process;

    internal static class ProcessProfileTagExtensions
    {
        public static RealmProcessProfileTag ToDB(
            this SyncProcessProfileTagDTO processProfileTagDTO,
            Func<string, RealmProcessProfile> processProfileResolver)
        {
            processProfileTagDTO.AssertNotNull(nameof(processProfileTagDTO));

            // The profile resolver is invoked directly rather than through ?.Invoke, so a null
            // resolver throws a NullReferenceException and callers must pass one. Its result is
            // stored as returned, null included.
            return new RealmProcessProfileTag()
            {
                Id = processProfileTagDTO.Id,
                CreatedDate = processProfileTagDTO.CreatedDate,
                ReceivedDate = processProfileTagDTO.ReceivedDate,
                SyncedDate = processProfileTagDTO.SyncedDate,
                Title = processProfileTagDTO.Title,
                ProcessProfileId = processProfileTagDTO.ProcessProfileId,
                ProcessProfile = processProfileResolver(processProfileTagDTO.ProcessProfileId),
            };
        }
    }
}
