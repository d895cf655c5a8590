using System;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// A bundle groups documents; its members are listed by SyncBundleDocumentDTO records.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncBundleDTO : ISyncedEntity
    {
        public string Id { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Title { get; set; } = string.Empty;
        public string Color { get; set; } = string.Empty;
    }
}
