/*
 * Persisted Realm key-value setting scoped by project code and type, with an optional linked
 * resource.
 */
using System;
using Data.RealmDatabase.Model.Resource;
using Realms;

namespace Data.RealmDatabase.Model.Preset
{
    public class RealmPreset : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public string Key { get; set; }

        /// <summary>
        /// Optional link to a stored resource; PresetResourceId is kept separately.
        /// </summary>
        public RealmResource PresetResource { get; set; }

        public string PresetResourceId { get; set; }

        public string ProjectCode { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Stored as a string whatever Type says; this class does not convert it.
        /// </summary>
        public string Value { get; set; }
    }
}
