/*
 * Turns a synced preset DTO into a Realm preset, picking one resource id from two DTO fields and
 * resolving the linked resource.
 */
namespace Business.Extension
{
    using System;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Preset;
    using Data.RealmDatabase.Model.Resource;

    internal static class PresetExtensions
    {
        public static RealmPreset ToDB(
            this SyncPresetDTO presetDTO,
            Func<string, RealmResource> resourceResolver)
        {
            presetDTO.AssertNotNull(nameof(presetDTO));

            // PresetResourceId wins when it has text; otherwise PresetImageResourceId is used. For
            // example, PresetResourceId "" with PresetImageResourceId "r7" gives "r7".
            string? presetResourceId = string.IsNullOrEmpty(presetDTO.PresetResourceId) ? presetDTO.PresetImageResourceId : presetDTO.PresetResourceId;

            // When neither field has text, both the id and the resource stay null and the resolver
            // is not called. Otherwise the resolver is invoked directly, so it must not be null.
            return new RealmPreset()
            {
                Id = presetDTO.Id,
                Key = presetDTO.Key,
                Value = presetDTO.Value,
                Type = presetDTO.Type,
                ProjectCode = presetDTO.ProjectCode,
                SyncedDate = presetDTO.SyncedDate,
                ReceivedDate = presetDTO.ReceivedDate,
                CreatedDate = presetDTO.CreatedDate,
                PresetResourceId = string.IsNullOrEmpty(presetResourceId) ? null : presetResourceId,
                PresetResource = string.IsNullOrEmpty(presetResourceId) ? null : resourceResolver(presetResourceId),
            };
        }
    }
}
