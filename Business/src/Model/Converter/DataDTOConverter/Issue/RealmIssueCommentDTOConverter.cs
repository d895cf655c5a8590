/*
 * Maps a stored issue comment to its sync DTO, reducing the replied-to comment to two plain fields
 * and normalising the mention list.
 */
using System;
using System.Linq;
using Business.Context.Project;
using Business.Model.Entity.Issue;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using CoreWebApi.Sync;

namespace Business.Model.Converter.DataDTOConverter.Issue
{
	internal class RealmIssueCommentDTOConverter : IDataDTOConverter<RealmIssueComment, SyncIssueCommentDTO>
	{
		/// <summary>
		/// Converts each nullable timestamp to DateTime the way the supplier of the delegate
		/// defines, including the null case.
		/// </summary>
		private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

		public RealmIssueCommentDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
		{
			dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));
			_dateTimeOffsetConverter = dateTimeOffsetConverter;
		}

		public SyncIssueCommentDTO ConvertDataToDTO(IProjectContext projectContext, RealmIssueComment comment)
		{
			comment.AssertNotNull(nameof(comment));
			// With no replied comment, ReplyId and ReplyCreatedByUserId are both null. A null
			// MentionedUserIds becomes an empty list, so the DTO's mention list is never null, and
			// a non-null one is copied into a new list.
			return
				new SyncIssueCommentDTO
				{
					Id = comment.Id,
					Value = comment.Value,
					CreatedDate = _dateTimeOffsetConverter(comment.CreatedDate),
					ReceivedDate = _dateTimeOffsetConverter(comment.ReceivedDate),
					SyncedDate = _dateTimeOffsetConverter(comment.SyncedDate),
					CreatedByUserId = comment.CreatedByUserId,
					CreatedByTeamId = comment.CreatedByTeamId,
					IssueId = comment.IssueId,
					ReplyId = comment.RepliedComment?.Id,
					ReplyCreatedByUserId = comment.RepliedComment?.CreatedByUserId,
					MentionUserIds = comment.MentionedUserIds?.ToList() ?? Enumerable.Empty<string>().ToList()
				};
		}
	}
}
