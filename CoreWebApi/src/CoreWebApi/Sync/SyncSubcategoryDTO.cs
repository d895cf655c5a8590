/*
 * Holds one subcategory as plain properties that MessagePack writes under their own names; the
 * string properties start as empty strings rather than null, and the three dates hold
 * DateTime.MinValue until assigned.
 */
using System;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// Subcategory; it travels nested in its category.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncSubcategoryDTO : ISyncedEntity
    {
        public string Id { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
        public string CategoryId { get; set; } = string.Empty;
        public int Sort { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
    }
}
