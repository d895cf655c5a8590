/*
 * Carries one project preset, a Key and Value pair with a Type, resource ids and a ProjectCode, as
 * a MessagePack map keyed by property name.
 */
using System;
using MessagePack;
using CoreWebApi.Models.Interface;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncPresetDTO : ISyncedEntity
    {
        public string Id { get; set; } = string.Empty;
        public string Key { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        public string PresetResourceId { get; set; } = string.Empty;

        /// <summary>
        /// Both resource id properties are public, so each one is serialized under its own key, and
        /// nothing in this class copies one into the other.
        /// </summary>
        [Obsolete("This property has been renamed to PresetResourceId. It is temporary kept to ensure a backward compatibility")]
        public string PresetImageResourceId { get; set; } = string.Empty;

        public string Type { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string ProjectCode { get; set; } = string.Empty;
    }
}
