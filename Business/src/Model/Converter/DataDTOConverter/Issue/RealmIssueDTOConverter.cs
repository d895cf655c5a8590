/*
 * Maps a stored issue, with its drawing position and template references, to its sync DTO. The
 * three timestamps go through the injected date delegate and the issue number is clamped before it
 * is sent.
 */
using Business.Model.Entity.Issue;
using Data.RealmDatabase.Model.Issue;
using Common.Extension;
using System;
using Business.Context.Project;
using CoreWebApi.Sync;

namespace Business.Model.Converter.DataDTOConverter.Issue
{
	internal class RealmIssueDTOConverter : IDataDTOConverter<RealmIssue, SyncIssueDTO>
	{

		/// <summary>
		/// Nullable offset to DateTime; its handling of null belongs to the supplier of the
		/// delegate.
		/// </summary>
		private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

		public RealmIssueDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
		{
			dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));
			_dateTimeOffsetConverter = dateTimeOffsetConverter;
		}

		public SyncIssueDTO ConvertDataToDTO(IProjectContext projectContext, RealmIssue issue)
		{
			issue.AssertNotNull(nameof(issue));
			// Number is clamped at zero, so a stored -1 is sent as 0 while 0 or 7 pass through
			// unchanged. X, Y and the template code and id are copied as they are.
			return new SyncIssueDTO
			{
				Id = issue.Id,
				CreatedDate = _dateTimeOffsetConverter(issue.CreatedDate),
				ReceivedDate = _dateTimeOffsetConverter(issue.ReceivedDate),
				SyncedDate = _dateTimeOffsetConverter(issue.SyncedDate),
				CreatedByUserId = issue.CreatedByUserId,
				CreatedByTeamId = issue.CreatedByTeamId,
				DrawingId = issue.DrawingId,
				LocationId = issue.LocationId,
				X = issue.X,
				Y = issue.Y,
				IssueProfileId = issue.IssueProfileId,
				IssueTemplateCode = issue.IssueTemplateCode,
				IssueTemplateId = issue.IssueTemplateId,
				ClientId = issue.ClientId,
				Number = issue.Number < 0 ? 0 : issue.Number
			};
		}
	}
}
