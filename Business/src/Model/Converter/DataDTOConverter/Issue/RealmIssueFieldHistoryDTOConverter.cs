/*
 * Converts a Realm issue field history entry into a SyncIssueFieldHistoryDTO, following the same
 * steps as the form field history conversion. It parses the related issue field template's
 * FieldType string with the injected enum converter. It then copies the issue, template, version,
 * value, image resource and meta fields and converts the three dates through the injected date
 * function.
 */
using System;
using Business.Context.Project;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Converter;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;

namespace Business.Model.Converter.DataDTOConverter.Issue
{
    internal class RealmIssueFieldHistoryDTOConverter : IDataDTOConverter<RealmIssueFieldHistory, SyncIssueFieldHistoryDTO>
    {
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;
        /// <summary>
        /// Parses IssueFieldTemplate.FieldType strings into IssueFieldTemplateContentType values.
        /// </summary>
        private readonly IEnumConverter<IssueFieldTemplateContentType> _issueFieldTemplateContentTypeConverter;

        public RealmIssueFieldHistoryDTOConverter(
            Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter,
            IEnumConverter<IssueFieldTemplateContentType> issueFieldTemplateContentTypeConverter
        )
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));
            issueFieldTemplateContentTypeConverter.AssertNotNull(nameof(issueFieldTemplateContentTypeConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
            _issueFieldTemplateContentTypeConverter = issueFieldTemplateContentTypeConverter;
        }

        public SyncIssueFieldHistoryDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmIssueFieldHistory? history)
        {
            history.AssertNotNull(nameof(history));

            // history must have IssueFieldTemplate set. The ! operators only suppress compiler
            // warnings, so a null template throws NullReferenceException here and no DTO is
            // returned.
            _issueFieldTemplateContentTypeConverter.FromString(history!.IssueFieldTemplate!.FieldType!);

            // Unlike the form mapping, this DTO carries both IssueTemplateId and
            // IssueFieldTemplateId, and the version reference keeps its IssueFieldVersionReference
            // name.
            var issueFieldHistoryDto = new SyncIssueFieldHistoryDTO
            {
                Id = history.Id,
                CreatedDate = _dateTimeOffsetConverter.Invoke(history.CreatedDate),
                ReceivedDate = _dateTimeOffsetConverter.Invoke(history.ReceivedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(history.SyncedDate),
                CreatedByUserId = history.CreatedByUserId,
                CreatedByTeamId = history.CreatedByTeamId,
                IssueTemplateId = history.IssueTemplateId,
                IssueFieldTemplateId = history.IssueFieldTemplateId,
                IssueFieldVersionReference = history.IssueFieldVersionReference,
                FieldHistoryImageResourceId = history.FieldHistoryImageResourceId,
                IssueId = history.IssueId,
                Meta = history.Meta,
                Value = history.Value
            };

            return issueFieldHistoryDto;
        }
    }
}
