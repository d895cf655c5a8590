/*
 * Declares an issue comment payload: text Value, target IssueId, mentioned user ids, and creator
 * and reply-creator user and team ids.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System.Collections.Generic;

namespace CoreWebApi.Models.Interface
{
    public interface IIssueCommentDTO
    {
        string Value { get; set; }
        string IssueId { get; set; }
        /// <summary>
        /// The list may be null or empty here, and duplicates are not prevented.
        /// </summary>
        List<string> MentionUserIds { get; set; }
        string CreatedByUserId { get; set; }
        string ReplyCreatedByUserId { get; set; }
        string CreatedByTeamId { get; set; }
        string ReplyCreatedByTeamId { get; set; }
    }
}
