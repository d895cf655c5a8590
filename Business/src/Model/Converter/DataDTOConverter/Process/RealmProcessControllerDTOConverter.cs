/*
 * Maps a stored process-controller record, which links a process to a team, to its sync DTO.
 * Created, received and synced timestamps go through the injected delegate and the identifiers are
 * copied unchanged.
 */
using System;
using Business.Context.Project;
using Business.Model.Entity.Process;
using Common.Extension;
using Data.RealmDatabase.Model.Process;
using CoreWebApi.Sync;

namespace Business.Model.Converter.DataDTOConverter.Process
{
	internal class RealmProcessControllerDTOConverter : IDataDTOConverter<RealmProcessController, SyncProcessControllerDTO>
	{
		/// <summary>
		/// Converts nullable offsets to DateTime; what null becomes depends on the delegate passed
		/// in.
		/// </summary>
		private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

		public RealmProcessControllerDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
		{
			dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));
			_dateTimeOffsetConverter = dateTimeOffsetConverter;
		}

		public SyncProcessControllerDTO ConvertDataToDTO(IProjectContext projectContext, RealmProcessController controller)
		{
			controller.AssertNotNull(nameof(controller));
			// The record is asserted non-null before its properties are read into the new DTO.
			return new SyncProcessControllerDTO
			{
				Id = controller.Id,
				CreatedDate = _dateTimeOffsetConverter(controller.CreatedDate),
				ReceivedDate = _dateTimeOffsetConverter(controller.ReceivedDate),
				SyncedDate = _dateTimeOffsetConverter(controller.SyncedDate),
				CreatedByUserId = controller.CreatedByUserId,
				CreatedByTeamId = controller.CreatedByTeamId,
				ProcessId = controller.ProcessId,
				TeamId = controller.TeamId
			};
		}
	}
}
