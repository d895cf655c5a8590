/*
 * Turns a stored process into the record sent for sync. The constructor keeps a function that maps
 * a nullable DateTimeOffset to a DateTime, and ConvertDataToDTO passes CreatedDate, ReceivedDate
 * and SyncedDate through it while copying the other fields.
 */
using Business.Model.Entity.Process;
using Data.RealmDatabase.Model.Process;
using Common.Extension;
using System;
using Business.Context.Project;
using CoreWebApi.Sync;

namespace Business.Model.Converter.DataDTOConverter.Process
{
	/// <summary>
	/// Builds the sync record for a locally stored process.
	/// </summary>
	internal class RealmProcessDTOConverter : IDataDTOConverter<RealmProcess, SyncProcessDTO>
	{
		/// <summary>
		/// One function serves all three date fields, so it alone decides what a missing date
		/// becomes.
		/// </summary>
		private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;
		public RealmProcessDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
		{
			dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

			_dateTimeOffsetConverter = dateTimeOffsetConverter;
		}

		/// <summary>
		/// The process must not be null; it is asserted before any field is read.
		/// </summary>
		public SyncProcessDTO ConvertDataToDTO(IProjectContext projectContext, RealmProcess process)
		{
			process.AssertNotNull(nameof(process));

			// Number is clamped at zero, so -3 is sent as 0 and 12 as 12; ExternalReference and
			// the template fields are copied as stored.
			return new SyncProcessDTO
			{
				Id = process.Id,
				ProcessTemplateCode = process.ProcessTemplateCode,
				CreatedDate = _dateTimeOffsetConverter(process.CreatedDate),
				ReceivedDate = _dateTimeOffsetConverter(process.ReceivedDate),
				SyncedDate = _dateTimeOffsetConverter(process.SyncedDate),
				CreatedByUserId = process.CreatedByUserId,
				CreatedByTeamId = process.CreatedByTeamId,
				LocationId = process.LocationId,
				ProcessTemplateId = process.ProcessTemplateId,
				ProcessProfileId = process.ProcessProfileId,
				X = process.X,
				Y = process.Y,
				ClientId = process.ClientId,
				Number = process.Number < 0 ? 0 : process.Number,
				ExternalReference = process.ExternalReference
			};
		}
	}
}
