/*
 * Declares a form comment payload: text Value, target FormId, mentioned user ids, and creator and
 * reply-creator user and team ids.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System.Collections.Generic;

namespace CoreWebApi.Models.Interface
{
    public interface IFormCommentDTO
    {
        string Value { get; set; }
        string FormId { get; set; }
        /// <summary>
        /// MentionUserIds is a List&lt;string&gt;; the interface allows it to be null or empty and
        /// does not prevent duplicate ids.
        /// </summary>
        List<string> MentionUserIds { get; set; }
        string CreatedByUserId { get; set; }
        string ReplyCreatedByUserId { get; set; }
        string CreatedByTeamId { get; set; }
        string ReplyCreatedByTeamId { get; set; }
    }
}
