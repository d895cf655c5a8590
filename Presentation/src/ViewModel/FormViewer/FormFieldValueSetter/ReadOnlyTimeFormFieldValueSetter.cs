/*
 * Serializes a DateTime for a read-only time field and builds history metadata that carries the
 * time itself. A new entry is queued in the caller's session unless the latest history matches.
 * The duplicate test is widened by an override that also compares the Time in the metadata, on top
 * of the base metadata check. The completed Task holds true only when an entry was added.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Factory.Form.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Presentation.Extension.Entity.Form;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class ReadOnlyTimeFormFieldValueSetter : BaseFormFieldValueSetter<DateTime>
    {
        public ReadOnlyTimeFormFieldValueSetter(ILogger logger, IFormFieldTemplateHelper fieldTemplateHelper, IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory, Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory)
            : base(logger, fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
        {
        }

        /// <summary>
        /// Returns false without adding anything when the serialized value and the metadata,
        /// including its Time, equal those of the latest history.
        /// </summary>
        public override Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, DateTime value, IDataInputInfo dataInputInfo, IFormFieldValueSetterSession formFieldValueSetterSession, IComputationInfo computationInfo = null)
        {
            CheckContentType(formField, FormFieldTemplateContentType.ReadOnlyTime);

            var formFieldTemplate = formField.FormFieldTemplate;

            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, value: {value}]");

            var fieldHistoryValue = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, value);

            // Unlike the text and number setters, the value is passed into the metadata, which
            // lets the override below compare times as well as serialized text.
            var formFieldHistoryMetaData = FormFieldHistoryMetaDataFactory.CreateReadOnlyTimeFormFieldHistoryMetaData(value, dataInputInfo, computationInfo);
            if (AreSameFieldHistoryValue(formField.LatestFormFieldHistory, fieldHistoryValue) && AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, formFieldHistoryMetaData))
            {
                Logger.Trace($"Latest field history for {formFieldTemplate?.ToLogString()}] is already set to value {formField.LatestFormFieldHistory?.RawValue}");

                return Task.FromResult(false);
            }

            var fieldHistoryInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, fieldHistoryValue, formFieldHistoryMetaData);
            formFieldValueSetterSession.AddFieldHistoryInfo(form, fieldHistoryInfo);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Runs the base comparison first and returns false if it fails. Then it reads Time from
        /// each side through the read-only time metadata interface, so metadata of another type
        /// counts as having no time.
        /// </summary>
        protected override bool AreSameFieldHistoryMetaData(IFormFieldHistoryMetaData currentFormFieldHistoryMetaData, IFormFieldHistoryMetaData newFormFieldHistoryMetaData)
        {
            if (!base.AreSameFieldHistoryMetaData(currentFormFieldHistoryMetaData, newFormFieldHistoryMetaData))
            {
                return false;
            }

            var currentTime = (currentFormFieldHistoryMetaData as IReadOnlyTimeFormFieldHistoryMetaData)?.Time;
            var time = (newFormFieldHistoryMetaData as IReadOnlyTimeFormFieldHistoryMetaData)?.Time;

            // Both missing counts as equal, while only one missing counts as different. For
            // example, an old entry without time metadata against a new one at 10:00 gives false,
            // so a new entry is queued.
            if (currentTime == null && time == null)
            {
                return true;
            }

            if (currentTime == null || time == null)
            {
                return false;
            }

            // DateTime equality compares ticks and ignores Kind, so a UTC and a local value with
            // the same ticks count as the same.
            return currentTime == time;
        }
    }
}
