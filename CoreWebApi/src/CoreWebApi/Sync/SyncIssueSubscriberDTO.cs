/*
 * Records one subscription by pairing IssueId with UserId, sent as a MessagePack map keyed by
 * property name. A new instance starts with empty strings and DateTime.MinValue dates.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncIssueSubscriberDTO : ISyncedEntity, IIssueSubscriber
    {
        public string Id { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string UserId { get; set; } = string.Empty;
        public string IssueId { get; set; } = string.Empty;
    }
}
