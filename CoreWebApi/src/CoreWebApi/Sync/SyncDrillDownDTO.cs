/*
 * Carries one drill-down link from DrawingId to LinkedDrawingId at point X, Y as a MessagePack map
 * keyed by property name. A new instance starts with empty strings, zero coordinates and
 * DateTime.MinValue dates.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncDrillDownDTO : ISyncedEntity, ICreatedByIdEntity
    {
        public string Id { get; set; } = string.Empty;
        public string DrawingId { get; set; } = string.Empty;
        public string LinkedDrawingId { get; set; } = string.Empty;
        public double X { get; set; }
        public double Y { get; set; }
        /// <summary>
        /// Both titles travel with the ids, and nothing in this class keeps them matched to the
        /// drawings' own Title values.
        /// </summary>
        public string DrawingTitle { get; set; } = string.Empty;
        public string LinkedDrawingTitle { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
    }
}
