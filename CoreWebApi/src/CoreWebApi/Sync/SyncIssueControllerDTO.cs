/*
 * Records one team as controller of one issue by pairing IssueId with TeamId, sent as a
 * MessagePack map keyed by property name. A new instance starts with empty strings and
 * DateTime.MinValue dates.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncIssueControllerDTO : ISyncedEntity, IIssueController
    {
        public string Id { get; set; } = string.Empty;
        public string IssueId { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string TeamId { get; set; } = string.Empty;
    }
}
