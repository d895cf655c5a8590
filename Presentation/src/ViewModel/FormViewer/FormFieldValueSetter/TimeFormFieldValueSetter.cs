/*
 * Serializes a DateTime for an editable time field and builds history metadata that includes the
 * time value. A new entry is queued in the caller's session unless the latest history matches. An
 * override adds a Time comparison to the base metadata check, so a differing metadata time alone
 * is enough to add an entry. The completed Task holds true when an entry was added.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Factory.Form.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.Extension.Entity.Form;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class TimeFormFieldValueSetter : BaseFormFieldValueSetter<DateTime>
    {
        public TimeFormFieldValueSetter(ILogger logger, IFormFieldTemplateHelper fieldTemplateHelper, IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory, Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory)
            : base(logger, fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
        {
        }

        /// <summary>
        /// Returns false, with the session untouched, only when the serialized value and all of the
        /// metadata, including Time, equal the latest history.
        /// </summary>
        public override Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, DateTime value, IDataInputInfo dataInputInfo, IFormFieldValueSetterSession formFieldValueSetterSession, IComputationInfo computationInfo = null)
        {
            CheckContentType(formField, FormFieldTemplateContentType.Time);

            var formFieldTemplate = formField.FormFieldTemplate;

            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, value: {value}]");

            var fieldHistoryValue = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, value);

            // The value is passed into the metadata so the override below can compare times in
            // addition to serialized text.
            var formFormFieldMetaData = FormFieldHistoryMetaDataFactory.CreateTimeFormFieldHistoryMetaData(value, dataInputInfo, computationInfo);
            if (AreSameFieldHistoryValue(formField.LatestFormFieldHistory, fieldHistoryValue) && AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, formFormFieldMetaData))
            {
                Logger.Trace($"Latest field history for {formFieldTemplate?.ToLogString()}] is already set to value {formField.LatestFormFieldHistory?.RawValue}");

                return Task.FromResult(false);
            }

            var fieldHistoryInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, fieldHistoryValue, formFormFieldMetaData);
            formFieldValueSetterSession.AddFieldHistoryInfo(form, fieldHistoryInfo);

            return Task.FromResult(true);
        }

        /// <summary>
        /// The base comparison runs first, and a mismatch there returns false at once. Each Time is
        /// then read through the time metadata interface, and a side of another metadata type
        /// yields null.
        /// </summary>
        protected override bool AreSameFieldHistoryMetaData(IFormFieldHistoryMetaData currentFormFieldHistoryMetaData, IFormFieldHistoryMetaData newFormFieldHistoryMetaData)
        {
            if (!base.AreSameFieldHistoryMetaData(currentFormFieldHistoryMetaData, newFormFieldHistoryMetaData))
            {
                return false;
            }

            var currentTime = (currentFormFieldHistoryMetaData as ITimeFormFieldHistoryMetaData)?.Time;
            var time = (newFormFieldHistoryMetaData as ITimeFormFieldHistoryMetaData)?.Time;

            // Two missing times are equal, and one missing time is a difference. An entry saved
            // without time metadata against a new value at 08:30 returns false and queues a new
            // entry.
            if (currentTime == null && time == null)
            {
                return true;
            }

            if (currentTime == null || time == null)
            {
                return false;
            }

            // DateTime equality compares ticks only, so values that differ solely in Kind are
            // treated as the same time.
            return currentTime == time;
        }
    }
}
