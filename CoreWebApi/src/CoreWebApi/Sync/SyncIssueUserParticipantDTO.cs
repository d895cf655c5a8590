/*
 * Holds a user's part in an issue for sync, linking UserId to IssueId. MessagePack keys are the
 * property names, so renaming breaks the data exchanged.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// A user taking part in an issue.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncIssueUserParticipantDTO : ISyncedEntity, IIssueParticipant, ICreatedByIdEntity
    {
        public string Id { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string IssueId { get; set; } = string.Empty;
        public string UserId { get; set; } = string.Empty;
    }
}
