/*
 * Turns a stored file resource into the record sent for sync. Two injected helpers do the
 * conversions: a function that maps each nullable DateTimeOffset to a DateTime, used for the
 * created, received and synced dates, and an enum converter that parses the stored ResourceType
 * string into the sync enum type. Both are checked in the constructor before they are kept.
 */
using System;
using Business.Context.Project;
using Business.Model.Entity.Resource;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Resource;
using CoreWebApi.Sync;

namespace Business.Model.Converter.DataDTOConverter.Resource
{
    /// <summary>
    /// Builds the sync record for a locally stored file resource.
    /// </summary>
    internal class RealmResourceDTOConverter : IDataDTOConverter<RealmResource, SyncResourceDTO>
    {
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;
        /// <summary>
        /// Maps the stored string form of ResourceType to the sync enum; what it does with an
        /// unknown string is left to the converter.
        /// </summary>
        private readonly IEnumConverter<CoreWebApi.Sync.ResourceType> _resourceTypeEnumConverter;

        public RealmResourceDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter, IEnumConverter<CoreWebApi.Sync.ResourceType> resourceTypeEnumConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));
            resourceTypeEnumConverter.AssertNotNull(nameof(resourceTypeEnumConverter));
            _dateTimeOffsetConverter = dateTimeOffsetConverter;
            _resourceTypeEnumConverter = resourceTypeEnumConverter;
        }

        /// <summary>
        /// A negative FileSize is sent as null, so the unsigned field never wraps; for example -1
        /// becomes null and 2048 becomes 2048.
        /// </summary>
        public SyncResourceDTO ConvertDataToDTO(IProjectContext projectContext, RealmResource data)
        {
            // Meta, MimeType and ReferenceEntityId are copied unchanged; only the size, the type
            // and the three dates are transformed.
            return new SyncResourceDTO
            {
                Id = data.Id,
                FileSize = data.FileSize < 0 ? null : (ulong?)data.FileSize,
                MimeType = data.MimeType,
                ReferenceEntityId = data.ReferenceEntityId,
                ResourceType = _resourceTypeEnumConverter.FromString(data.ResourceType),
				CreatedDate = _dateTimeOffsetConverter(data.CreatedDate),
				ReceivedDate = _dateTimeOffsetConverter(data.ReceivedDate),
				SyncedDate = _dateTimeOffsetConverter(data.SyncedDate),
				Meta = data.Meta
            };
        }
    }
}
