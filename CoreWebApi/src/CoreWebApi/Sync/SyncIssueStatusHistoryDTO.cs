/*
 * Records one status change of an issue, holding an IssueStatusId and a Note string, as a
 * MessagePack map keyed by property name. The order of its properties differs from the other DTOs,
 * but this does not matter because keys are names.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncIssueStatusHistoryDTO : ISyncedEntity, IIssueStatusHistory
    {
        public string Id { get; set; } = string.Empty;
        public string IssueStatusId { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public string Note { get; set; } = string.Empty;
        public DateTime ReceivedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string IssueId { get; set; } = string.Empty;
        public DateTime SyncedDate { get; set; }
    }
}
