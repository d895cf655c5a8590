/*
 * Turns a synced form comment into its Realm model. The creator, team, form and replied-to comment
 * are resolved through optional delegates, and then any mentioned user ids are copied.
 */
using System;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Common.Extension;

namespace Business.Extension
{
    internal static class FormCommentExtensions
    {
        public static RealmFormComment ToDB(this SyncFormCommentDTO formCommentDTO,
            Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver,
            Func<string, RealmForm> formResolver,
            Func<string, RealmFormComment> commentResolver)
        {
            formCommentDTO.AssertNotNull(nameof(formCommentDTO));
			// ReplyId maps to ReplyToCommentId, and commentResolver turns it into the parent
			// comment, so a reply links to another comment record of the same type. NeedSync is
			// set false.
			var formComment = new RealmFormComment
			{
				Id = formCommentDTO.Id,
				Value = formCommentDTO.Value,    			
                CreatedDate = formCommentDTO.CreatedDate,
                ReceivedDate = formCommentDTO.ReceivedDate,
                SyncedDate = formCommentDTO.SyncedDate,
                CreatedByUserId = formCommentDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(formCommentDTO.CreatedByUserId),
                CreatedByTeamId = formCommentDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(formCommentDTO.CreatedByTeamId),
                FormId = formCommentDTO.FormId,
                Form = formResolver?.Invoke(formCommentDTO.FormId),
                ReplyToCommentId = formCommentDTO.ReplyId,
                ReplyToComment = commentResolver?.Invoke(formCommentDTO.ReplyId),
                NeedSync = false,
			};
            // MentionUserIds may be null, in which case nothing is copied and MentionedUserIds
            // keeps whatever the new model starts with. Only the ids are stored; no user objects
            // are resolved for mentions.
            if (formCommentDTO.MentionUserIds != null)
            {
                foreach (var userId in formCommentDTO.MentionUserIds)
                {
                    formComment.MentionedUserIds.Add(userId);
                }
            }
            return formComment;
        }
    }
}
