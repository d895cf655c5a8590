/*
 * Maps a locally stored issue-assignee record to its sync DTO. Identifiers are copied unchanged,
 * and the created, received and synced timestamps each go through the injected date delegate.
 */
using System;
using System.Collections.Generic;
using Business.Context.Project;
using Business.Model.Entity.Issue;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using CoreWebApi.Sync;

namespace Business.Model.Converter.DataDTOConverter.Issue
{
	internal class RealmIssueAssigneeDTOConverter : IDataDTOConverter<RealmIssueAssignee, SyncIssueAssigneeDTO>
	{
		/// <summary>
		/// Turns a nullable offset timestamp into the DateTime the DTO expects; what a null date
		/// becomes is decided by whoever supplies this delegate.
		/// </summary>
		private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

		public RealmIssueAssigneeDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
		{
			dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));
			_dateTimeOffsetConverter = dateTimeOffsetConverter;
		}

		public SyncIssueAssigneeDTO ConvertDataToDTO(IProjectContext projectContext, RealmIssueAssignee assignee)
		{
			assignee.AssertNotNull(nameof(assignee));

			// UserIds is built as a new List from the stored collection, so later edits to the DTO
			// list leave the Realm object alone; a null collection makes the List constructor
			// throw ArgumentNullException.
			return
				new SyncIssueAssigneeDTO
				{
					Id = assignee.Id,
					CreatedDate = _dateTimeOffsetConverter(assignee.CreatedDate),
					ReceivedDate = _dateTimeOffsetConverter(assignee.ReceivedDate),
					SyncedDate = _dateTimeOffsetConverter(assignee.SyncedDate),
					IssueId = assignee.IssueId,
					TeamId = assignee.TeamId,
					UserIds = new List<string>(assignee.UserIds),
					CreatedByUserId = assignee.CreatedByUserId,
					CreatedByTeamId = assignee.CreatedByTeamId
				};
		}
	}
}
