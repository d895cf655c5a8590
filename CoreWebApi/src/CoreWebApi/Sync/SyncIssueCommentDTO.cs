/*
 * Carries one issue comment as a MessagePack map keyed by property name: its text Value, its
 * issue, the creator ids, the reply fields and the mentioned user ids. Because keys are names, the
 * order of the properties does not matter on the wire.
 */
using System;
using System.Collections.Generic;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncIssueCommentDTO : ISyncedEntity, IIssueCommentDTO
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        /// <summary>
        /// ReplyId and both ReplyCreatedBy ids default to empty strings, so an unset reference
        /// reads as empty rather than null on a new instance.
        /// </summary>
        public string ReplyCreatedByUserId { get; set; } = string.Empty;
        public string ReplyCreatedByTeamId { get; set; } = string.Empty;
        public string ReplyId { get; set; } = string.Empty;
        public string IssueId { get; set; } = string.Empty;
        /// <summary>
        /// Starts as an empty list, not null, when the object is constructed.
        /// </summary>
        public List<string> MentionUserIds { get; set; } = new List<string>();
    }
}
