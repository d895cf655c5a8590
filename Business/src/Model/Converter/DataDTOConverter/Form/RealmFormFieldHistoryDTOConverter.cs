/*
 * Converts a Realm form field history entry into a SyncFormFieldHistoryDTO. The constructor takes
 * a date converter and a converter for the field template content type. The conversion first
 * parses the related template's FieldType string with the content type converter. It then copies
 * the ids, version reference, value, image resource and meta across and converts the three dates.
 */
using System;
using Business.Context.Project;
using Business.Contract.Model.Form.Field;
using Common.Contract.Converter;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form.Field;

namespace Business.Model.Converter.DataDTOConverter.Form
{
    internal class RealmFormFieldHistoryDTOConverter : IDataDTOConverter<RealmFormFieldHistory, SyncFormFieldHistoryDTO>
    {
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;
        /// <summary>
        /// Parses FormFieldTemplate.FieldType strings into FormFieldTemplateContentType values.
        /// </summary>
        private readonly IEnumConverter<FormFieldTemplateContentType> _formFieldTemplateContentTypeConverter;

        public RealmFormFieldHistoryDTOConverter(
            Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter,
            IEnumConverter<FormFieldTemplateContentType> formFieldTemplateContentTypeConverter
        )
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));
            formFieldTemplateContentTypeConverter.AssertNotNull(nameof(formFieldTemplateContentTypeConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
            _formFieldTemplateContentTypeConverter = formFieldTemplateContentTypeConverter;
        }

        public SyncFormFieldHistoryDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmFormFieldHistory? history)
        {
            history.AssertNotNull(nameof(history));

            // history.FormFieldTemplate must be set. The null-forgiving operators only silence
            // compiler warnings, so a null template throws NullReferenceException here, before any
            // DTO is built.
            _formFieldTemplateContentTypeConverter.FromString(history.FormFieldTemplate!.FieldType!);

            // VersionReference is renamed to FormFieldVersionReference in the DTO; every other
            // field keeps its name.
            var formFieldHistoryDto = new SyncFormFieldHistoryDTO
            {
                Id = history.Id,
                FormId = history.FormId,
                FormFieldTemplateId = history.FormFieldTemplateId,
                CreatedDate = _dateTimeOffsetConverter.Invoke(history.CreatedDate),
                ReceivedDate = _dateTimeOffsetConverter.Invoke(history.ReceivedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(history.SyncedDate),
                CreatedByUserId = history.CreatedByUserId,
                CreatedByTeamId = history.CreatedByTeamId,
                FormFieldVersionReference = history.VersionReference,
                Value = history.Value,
                FieldHistoryImageResourceId = history.FieldHistoryImageResourceId,
                Meta = history.Meta
            };

            return formFieldHistoryDto;
        }
    }
}
