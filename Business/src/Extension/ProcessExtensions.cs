/*
 * Converts a synced process DTO into a Realm process, resolving its location, template, profile,
 * creator user and creator team through optional lookup functions. The drawing is not looked up by
 * id: it is taken from the resolved location, so the process points at its location's drawing.
 * NeedSync starts false.
 */
namespace Business.Extension
{
    using System;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Location;
    using Data.RealmDatabase.Model.Process;
    using Data.RealmDatabase.Model.Team;
    using Data.RealmDatabase.Model.User;

    internal static class ProcessExtensions
    {
        public static RealmProcess ToDB(
            this SyncProcessDTO processDTO,
            Func<string, RealmLocation> locationResolver,
            Func<string, RealmProcessTemplate> processTemplateResolver,
            Func<string, RealmProcessProfile> processProfileResolver,
            Func<string, RealmUser> usersResolver,
            Func<string, RealmTeam> teamResolver)
        {
            processDTO.AssertNotNull(nameof(processDTO));

            // The location is resolved once and reused both for the Location link and to reach the
            // drawing.
            var location = locationResolver?.Invoke(processDTO.LocationId);
            var drawing = location?.Drawing;

            // DrawingId falls back to an empty string when the resolver is null, when it returns
            // no location, or when the location has no drawing. For example, a null
            // locationResolver gives DrawingId "" and Drawing null. CreatedByTeam skips its
            // resolver when CreatedByTeamId is null or empty; the other resolvers get the raw id.
            return new RealmProcess()
            {
                Id = processDTO.Id,
                ProcessTemplateCode = processDTO.ProcessTemplateCode,
                X = processDTO.X,
                Y = processDTO.Y,
                ClientId = processDTO.ClientId,
                DrawingId = drawing?.Id ?? string.Empty,
                Drawing = drawing,
                CreatedDate = processDTO.CreatedDate,
                ReceivedDate = processDTO.ReceivedDate,
                SyncedDate = processDTO.SyncedDate,
                CreatedByUserId = processDTO.CreatedByUserId,
                CreatedByUser = usersResolver?.Invoke(processDTO.CreatedByUserId),
                CreatedByTeamId = processDTO.CreatedByTeamId,
                CreatedByTeam = string.IsNullOrEmpty(processDTO.CreatedByTeamId) ? null : teamResolver?.Invoke(processDTO.CreatedByTeamId),
                LocationId = processDTO.LocationId,
                Location = location,
                ProcessTemplateId = processDTO.ProcessTemplateId,
                ProcessTemplate = processTemplateResolver?.Invoke(processDTO.ProcessTemplateId),
                ProcessProfileId = processDTO.ProcessProfileId,
                ProcessProfile = processProfileResolver?.Invoke(processDTO.ProcessProfileId),
                Number = processDTO.Number,
                ExternalReference = processDTO.ExternalReference,
                NeedSync = false,
            };
        }
    }
}
