/*
 * Records one team's part in one issue by pairing IssueId with TeamId, sent as a MessagePack map
 * keyed by property name. It has the same shape as the form and process team participant DTOs.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncIssueTeamParticipantDTO : ISyncedEntity, IIssueTeamParticipant
    {
        public string Id { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string IssueId { get; set; } = string.Empty;
        public string TeamId { get; set; } = string.Empty;
    }
}
