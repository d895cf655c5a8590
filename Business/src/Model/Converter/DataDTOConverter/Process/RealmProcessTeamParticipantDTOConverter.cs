/*
 * Maps a stored record of a team taking part in a process to its sync DTO. The three timestamps
 * pass through the injected date delegate and the process, team and creator identifiers are copied
 * as they are.
 */
using System;
using Business.Context.Project;
using Business.Model.Entity.Process;
using Common.Extension;
using Data.RealmDatabase.Model.Process;
using CoreWebApi.Sync;

namespace Business.Model.Converter.DataDTOConverter.Process
{
	internal class RealmProcessTeamParticipantDTOConverter : IDataDTOConverter<RealmProcessTeamParticipant, SyncProcessTeamParticipantDTO>
	{
		/// <summary>
		/// Nullable offset to DateTime; the null case is up to the supplier of the delegate.
		/// </summary>
		private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

		public RealmProcessTeamParticipantDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
		{
			dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));
			_dateTimeOffsetConverter = dateTimeOffsetConverter;
		}

		public SyncProcessTeamParticipantDTO ConvertDataToDTO(IProjectContext projectContext, RealmProcessTeamParticipant participant)
		{
			participant.AssertNotNull(nameof(participant));
			// TeamId names the participating team, while CreatedByTeamId names the team that
			// created the record; both are copied directly.
			return new SyncProcessTeamParticipantDTO
					{
						Id = participant.Id,
						CreatedDate = _dateTimeOffsetConverter(participant.CreatedDate),
						ReceivedDate = _dateTimeOffsetConverter(participant.ReceivedDate),
						SyncedDate = _dateTimeOffsetConverter(participant.SyncedDate),
						ProcessId = participant.ProcessId,
						TeamId = participant.TeamId,
						CreatedByUserId = participant.CreatedByUserId,
						CreatedByTeamId = participant.CreatedByTeamId
					};
		}
	}
}
