using System;
using MessagePack;

namespace CoreWebApi.Models.Interface
{
    /// <summary>
    /// Describes a synced resource: id, referenced entity id, MIME type, enum ResourceType,
    /// optional FileSize, Meta text, and creation and sync dates.
    /// </summary>
    public interface ISyncResourceDTO
    {
        string Id { get; set; }
        string ReferenceEntityId { get; set; }
        string MimeType { get; set; }
        Sync.ResourceType ResourceType { get; set; }
        /// <summary>
        /// FileSize is a nullable ulong, so null stands apart from a size of 0.
        /// </summary>
        ulong? FileSize { get; set; }
        DateTime CreatedDate { get; set; }
        DateTime SyncedDate { get; set; }
        string Meta { get; set; }
    }
}
