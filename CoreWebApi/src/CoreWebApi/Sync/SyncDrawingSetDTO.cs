/*
 * Carries one drawing set as a MessagePack map keyed by property name. A new instance starts with
 * empty strings, zero Sort, false IsNavigationPlan and DateTime.MinValue dates.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncDrawingSetDTO : ISyncedEntity, IDrawingSet
    {
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        /// <summary>
        /// A bool that defaults to false, so an unset value and an explicit false look the same.
        /// </summary>
        public bool IsNavigationPlan { get; set; }
        public int Sort { get; set; }
    }
}
