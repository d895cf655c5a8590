/*
 * Maps a stored issue-controller record, which links an issue to a team, to its sync DTO. Its
 * three timestamps pass through the injected date delegate and the identifiers are copied as they
 * are.
 */
using System;
using Business.Context.Project;
using Business.Model.Entity.Issue;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using CoreWebApi.Sync;

namespace Business.Model.Converter.DataDTOConverter.Issue
{
    internal class RealmIssueControllerDTOConverter : IDataDTOConverter<RealmIssueController, SyncIssueControllerDTO>
	{
		/// <summary>
		/// Supplied by the creator of the converter; it decides how a missing date is represented
		/// in the DTO.
		/// </summary>
		private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

		public RealmIssueControllerDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
		{
			dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));
			_dateTimeOffsetConverter = dateTimeOffsetConverter;
		}

		public SyncIssueControllerDTO ConvertDataToDTO(IProjectContext projectContext, RealmIssueController controller)
		{
			controller.AssertNotNull(nameof(controller));
			// The record is asserted non-null before any of its properties are read.
			return new SyncIssueControllerDTO
			{
				Id = controller.Id,
				CreatedDate = _dateTimeOffsetConverter(controller.CreatedDate),
				ReceivedDate = _dateTimeOffsetConverter(controller.ReceivedDate),
				SyncedDate = _dateTimeOffsetConverter(controller.SyncedDate),
				CreatedByUserId = controller.CreatedByUserId,
				CreatedByTeamId = controller.CreatedByTeamId,
				IssueId = controller.IssueId,
				TeamId = controller.TeamId
			};
		}
	}
}
