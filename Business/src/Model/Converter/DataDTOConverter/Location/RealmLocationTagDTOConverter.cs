/*
 * Maps a stored location tag, a title attached to a location, to its sync DTO, converting its
 * three timestamps through the injected delegate.
 */
using System;
using Business.Context.Project;
using Common.Extension;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using CoreWebApi.Sync;

namespace Business.Model.Converter.DataDTOConverter.Location
{
	internal class RealmLocationTagDTOConverter : IDataDTOConverter<RealmLocationTag, SyncLocationTagDTO>
	{
		/// <summary>
		/// Nullable offset to DateTime, with null handled as the delegate's supplier chooses.
		/// </summary>
		private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

		public RealmLocationTagDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
		{
			dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));
			_dateTimeOffsetConverter = dateTimeOffsetConverter;
		}

		public SyncLocationTagDTO ConvertDataToDTO(IProjectContext projectContext, RealmLocationTag locationTag)
		{
			locationTag.AssertNotNull(nameof(locationTag));

			// The tag is asserted non-null first; Title and LocationId are copied without change.
			return new SyncLocationTagDTO()
			{
				Id = locationTag.Id,
				Title = locationTag.Title,
				CreatedDate = _dateTimeOffsetConverter(locationTag.CreatedDate),
				ReceivedDate = _dateTimeOffsetConverter(locationTag.ReceivedDate),
				SyncedDate = _dateTimeOffsetConverter(locationTag.SyncedDate),
				LocationId = locationTag.LocationId
			};
		}
	}
}
