/*
 * Converts a Realm issue subscriber, which links one user to one issue, into a
 * SyncIssueSubscriberDTO. Ids are copied unchanged, and the three dates pass through the injected
 * converter.
 */
using System;
using Business.Context.Project;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;

namespace Business.Model.Converter.DataDTOConverter.Issue
{
    internal class RealmIssueSubscriberDTOConverter : IDataDTOConverter<RealmIssueSubscriber, SyncIssueSubscriberDTO>
    {
        /// <summary>
        /// Checked with AssertNotNull in the constructor, before any conversion can invoke it.
        /// </summary>
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

        public RealmIssueSubscriberDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
        }

        public SyncIssueSubscriberDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmIssueSubscriber? subscriber)
        {
            // Every property below reads from subscriber, so this guard runs first.
            subscriber.AssertNotNull(nameof(subscriber));

            // Same shape as the form subscriber mapping, with IssueId in place of FormId.
            return new SyncIssueSubscriberDTO
            {
                Id = subscriber.Id,
                CreatedDate = _dateTimeOffsetConverter.Invoke(subscriber.CreatedDate),
                ReceivedDate = _dateTimeOffsetConverter.Invoke(subscriber.ReceivedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(subscriber.SyncedDate),
                IssueId = subscriber.IssueId,
                UserId = subscriber.UserId,
                CreatedByUserId = subscriber.CreatedByUserId,
                CreatedByTeamId = subscriber.CreatedByTeamId
            };
        }
    }
}
