/*
 * Maps a stored record of a single user taking part in a process to its sync DTO. The three
 * timestamps pass through the injected date delegate and the process, user and creator identifiers
 * are copied unchanged.
 */
using System;
using Business.Context.Project;
using Business.Model.Entity.Process;
using Common.Extension;
using Data.RealmDatabase.Model.Process;
using CoreWebApi.Sync;

namespace Business.Model.Converter.DataDTOConverter.Process
{
	internal class RealmProcessUserParticipantDTOConverter : IDataDTOConverter<RealmProcessUserParticipant, SyncProcessUserParticipantDTO>
	{
		/// <summary>
		/// Nullable offset to DateTime; the null case is up to the supplier of the delegate.
		/// </summary>
		private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

		public RealmProcessUserParticipantDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
		{
			dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));
			_dateTimeOffsetConverter = dateTimeOffsetConverter;
		}

		public SyncProcessUserParticipantDTO ConvertDataToDTO(IProjectContext projectContext, RealmProcessUserParticipant participant)
		{
			participant.AssertNotNull(nameof(participant));
			// UserId names the participating user, while CreatedByUserId names who created the
			// record; both are copied directly.
			return new SyncProcessUserParticipantDTO
					{
						Id = participant.Id,
						CreatedDate = _dateTimeOffsetConverter(participant.CreatedDate),
						ReceivedDate = _dateTimeOffsetConverter(participant.ReceivedDate),
						SyncedDate = _dateTimeOffsetConverter(participant.SyncedDate),
						ProcessId = participant.ProcessId,
						UserId = participant.UserId,
						CreatedByUserId = participant.CreatedByUserId,
						CreatedByTeamId = participant.CreatedByTeamId
					};
		}
	}
}
