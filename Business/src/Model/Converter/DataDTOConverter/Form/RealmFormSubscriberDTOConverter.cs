/*
 * Converts a Realm form subscriber, which links one user to one form, into a
 * SyncFormSubscriberDTO. Identifiers are copied as they are, and the three dates go through the
 * injected converter.
 */
using System;
using Business.Context.Project;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;

namespace Business.Model.Converter.DataDTOConverter.Form
{
    internal class RealmFormSubscriberDTOConverter : IDataDTOConverter<RealmFormSubscriber, SyncFormSubscriberDTO>
    {
        /// <summary>
        /// Checked with AssertNotNull when the converter is built, before any conversion can call
        /// it.
        /// </summary>
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

        public RealmFormSubscriberDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
        }

        public SyncFormSubscriberDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmFormSubscriber? subscriber)
        {
            subscriber.AssertNotNull(nameof(subscriber));

            // Returns a new DTO directly; the converter keeps nothing from the Realm object
            // between calls.
            return new SyncFormSubscriberDTO
            {
                Id = subscriber.Id,
                CreatedDate = _dateTimeOffsetConverter.Invoke(subscriber.CreatedDate),
                ReceivedDate = _dateTimeOffsetConverter.Invoke(subscriber.ReceivedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(subscriber.SyncedDate),
                FormId = subscriber.FormId,
                UserId = subscriber.UserId,
                CreatedByUserId = subscriber.CreatedByUserId,
                CreatedByTeamId = subscriber.CreatedByTeamId
            };
        }
    }
}
