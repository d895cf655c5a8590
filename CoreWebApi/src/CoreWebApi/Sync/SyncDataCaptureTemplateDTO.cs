/*
 * Holds one data capture template for sync. keyAsPropertyName writes each property under its own
 * name in the MessagePack data, so renaming one changes what is sent and read.
 */
using System;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// External data capture template; form and issue templates use the same shape.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncDataCaptureTemplateDTO : ISyncedEntity
    {
        public string Id { get; set; } = string.Empty;
        public string TemplateId { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string SourceType { get; set; } = string.Empty;
        /// <summary>
        /// Kept as a single string; this type does not parse it.
        /// </summary>
        public string ExtractionConfigurations { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
    }
}
