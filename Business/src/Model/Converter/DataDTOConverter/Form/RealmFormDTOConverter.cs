/*
 * Converts a Realm form into a SyncFormDTO. Template, profile, process and rank references are
 * copied directly, the three dates go through the injected function, and the title is taken from
 * the linked form template.
 */
using System;
using Business.Context.Project;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;

namespace Business.Model.Converter.DataDTOConverter.Form
{
    internal class RealmFormDTOConverter : IDataDTOConverter<RealmForm, SyncFormDTO>
    {
        /// <summary>
        /// A single date mapping is reused for CreatedDate, ReceivedDate and SyncedDate.
        /// </summary>
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

        public RealmFormDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
        }

        public SyncFormDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmForm? form)
        {
            form.AssertNotNull(nameof(form));

            // Title is read through form.FormTemplate rather than from the form itself, so the
            // related template must be present when this runs; every other field needs only the
            // form.
            var formDto = new SyncFormDTO
            {
                Id = form.Id,
                FormTemplateId = form.FormTemplateId,
                FormProfileId = form.FormProfileId,
                FormTemplateCode = form.FormTemplateCode,
                CreatedDate = _dateTimeOffsetConverter.Invoke(form.CreatedDate),
                ReceivedDate = _dateTimeOffsetConverter.Invoke(form.ReceivedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(form.SyncedDate),
                CreatedByUserId = form.CreatedByUserId,
                CreatedByTeamId = form.CreatedByTeamId,
                Rank = form.Rank,
                ProcessId = form.ProcessId,
                Title = form.FormTemplate.Title
            };

            return formDto;
        }
    }
}
