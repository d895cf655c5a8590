/*
 * Converts a synced issue comment DTO into a Realm comment object. It copies the scalar fields and
 * turns each referenced id into a linked object through resolver delegates supplied by the caller.
 * Any resolver may be null; the matching link then stays null while its id is still copied.
 * Mentioned user ids are appended afterwards into the new object's own collection.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;

namespace Business.Extension
{
    static class IssueCommentExtensions
    {
        public static RealmIssueComment ToDB(this SyncIssueCommentDTO issueCommentDTO, Func<string, RealmUser> userResolver, Func<string, RealmTeam> teamResolver,
           Func<string, RealmIssue> issueResolver, Func<string, RealmIssueComment> commentResolver)
        {
            issueCommentDTO.AssertNotNull(nameof(issueCommentDTO));
            // ReplyId feeds both RepliedCommentId and, through commentResolver, RepliedComment, so
            // a reply is linked to whatever comment the resolver returns for that id.
            var issueComment = new RealmIssueComment
            {
                Id = issueCommentDTO.Id,
                Value = issueCommentDTO.Value,
                CreatedDate = issueCommentDTO.CreatedDate,
                ReceivedDate = issueCommentDTO.ReceivedDate,
                SyncedDate = issueCommentDTO.SyncedDate,
                CreatedByUserId = issueCommentDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(issueCommentDTO.CreatedByUserId),
                CreatedByTeamId = issueCommentDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver != null ? teamResolver(issueCommentDTO.CreatedByTeamId) : null,
                IssueId = issueCommentDTO.IssueId,
                Issue = issueResolver != null ? issueResolver(issueCommentDTO.IssueId) : null,
                RepliedCommentId = issueCommentDTO.ReplyId,
                RepliedComment = commentResolver?.Invoke(issueCommentDTO.ReplyId),
                NeedSync = false
            };
            // A null MentionUserIds list skips the loop and leaves the mention collection as the
            // new object created it.
            if(issueCommentDTO.MentionUserIds!=null){
                foreach(var mentionedUserId in issueCommentDTO.MentionUserIds){
                    issueComment.MentionedUserIds.Add(mentionedUserId);
                }
            }
            return issueComment;
        }
    }
}
