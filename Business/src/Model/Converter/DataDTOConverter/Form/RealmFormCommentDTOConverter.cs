/*
 * Converts a Realm form comment into a SyncFormCommentDTO. The reply and mention fields are
 * renamed to the DTO's names, and both dates pass through the injected converter.
 */
using System;
using System.Linq;
using Business.Context.Project;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;

namespace Business.Model.Converter.DataDTOConverter.Form
{
    internal class RealmFormCommentDTOConverter : IDataDTOConverter<RealmFormComment, SyncFormCommentDTO>
    {
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

        public RealmFormCommentDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
        }

        public SyncFormCommentDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmFormComment? comment)
        {
            comment.AssertNotNull(nameof(comment));

            // ReplyToCommentId maps to ReplyId. MentionedUserIds is snapshotted with ToList, and a
            // null collection becomes an empty list, so the DTO never carries null mentions: null
            // gives an empty list, and two stored ids give a new two-item list.
            var formCommentDto = new SyncFormCommentDTO
            {
                Id = comment.Id,
                Value = comment.Value,
                CreatedDate = _dateTimeOffsetConverter.Invoke(comment.CreatedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(comment.SyncedDate),
                CreatedByUserId = comment.CreatedByUserId,
                CreatedByTeamId = comment.CreatedByTeamId,
                FormId = comment.FormId,
                ReplyId = comment.ReplyToCommentId,
                MentionUserIds = comment.MentionedUserIds?.ToList() ?? Enumerable.Empty<string>().ToList()
            };

            return formCommentDto;
        }
    }
}
