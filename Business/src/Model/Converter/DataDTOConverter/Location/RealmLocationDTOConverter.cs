/*
 * Maps a stored location, a titled point with X and Y on a drawing, to its sync DTO by copying its
 * fields and converting its creation timestamp.
 */
using System;
using Business.Context.Project;
using Business.Model.Entity.Location;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using CoreWebApi.Sync;

namespace Business.Model.Converter.DataDTOConverter.Location
{
	internal class RealmLocationDTOConverter : IDataDTOConverter<RealmLocation, SyncLocationDTO>
	{

		/// <summary>
		/// Turns the nullable creation timestamp into a DateTime; the null case is defined by the
		/// delegate's supplier.
		/// </summary>
		private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

		public RealmLocationDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
		{
			dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));
			_dateTimeOffsetConverter = dateTimeOffsetConverter;
		}

		public SyncLocationDTO ConvertDataToDTO(IProjectContext projectContext, RealmLocation location)
		{
			location.AssertNotNull(nameof(location));
			// CreatedDate is the one timestamp passed through the delegate here. Every other
			// property, including the external reference and client id, is a direct copy.
			return new SyncLocationDTO
				   {
					 Id = location.Id,
					 Y = location.Y,
					 X = location.X,
					 Title = location.Title,
					 DrawingId = location.DrawingId,
					 ExternalReference = location.ExternalReference,
					 CreatedDate = _dateTimeOffsetConverter(location.CreatedDate),
					 ClientId = location.ClientId,
					 CreatedByUserId = location.CreatedByUserId,
					 CreatedByTeamId = location.CreatedByTeamId
				   };
		}
	}
}
