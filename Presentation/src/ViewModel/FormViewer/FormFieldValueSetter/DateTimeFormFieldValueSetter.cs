/*
 * Records a date-and-time value on a DateTime field as a new history entry in the given session,
 * unless nothing would change. SetFieldValueAsync checks the content type, serializes the value
 * through the template helper, and builds DateTime metadata from the value, input info and
 * optional computation info. If the latest history already has the same serialized value and equal
 * metadata, it returns false and queues nothing. Otherwise it adds a history entry to the session
 * and returns true. The method does no asynchronous work and returns a completed task.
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
using EntitySynchronizer.Contract.Entity;
using Presentation.Extension.Entity.Form;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class DateTimeFormFieldValueSetter : BaseFormFieldValueSetter<DateTime>
    {
        public DateTimeFormFieldValueSetter(ILogger logger, IFormFieldTemplateHelper fieldTemplateHelper,
            IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory, Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory) :
            base(logger, fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
        {
        }

        public override Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, DateTime value, IDataInputInfo dataInputInfo,
            IFormFieldValueSetterSession formFieldValueSetterSession, IComputationInfo? computationInfo = null)
        {
            // Checked first, before the value is logged or serialized.
            CheckContentType(formField, FormFieldTemplateContentType.DateTime);

            var formFieldTemplate = formField.FormFieldTemplate;

            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, value: {value}]");

            var serializedHistoryValue = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, value);
            var newFormFieldHistoryMetaData = FormFieldHistoryMetaDataFactory.CreateDateTimeFormFieldHistoryMetaData(value, dataInputInfo, computationInfo);

            // Both the serialized value and the metadata must match the latest history for the set
            // to be skipped. If only the input info differs, a new entry is still queued.
            if (AreSameFieldHistoryValue(formField.LatestFormFieldHistory, serializedHistoryValue) &&
                AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, newFormFieldHistoryMetaData))
            {
                Logger.Trace($"Latest field history for {formFieldTemplate?.ToLogString()}] is already set to value {formField.LatestFormFieldHistory?.RawValue}");
                return Task.FromResult(false);
            }

            var newFormFieldHistoryInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate!, serializedHistoryValue!, newFormFieldHistoryMetaData);
            // Only the session receives the entry; applying it to the form happens elsewhere.
            formFieldValueSetterSession.AddFieldHistoryInfo(form, newFormFieldHistoryInfo);

            return Task.FromResult(true);
        }

        /// <summary>
        /// After the base comparison passes, the stored DateTime values decide equality. Metadata
        /// of another type yields null, so a null against a real DateTime is unequal, and two nulls
        /// are equal.
        /// </summary>
        protected override bool AreSameFieldHistoryMetaData(IFormFieldHistoryMetaData? currentFormFieldHistoryMetaData, IFormFieldHistoryMetaData? newFormFieldHistoryMetaData)
        {
            if (!base.AreSameFieldHistoryMetaData(currentFormFieldHistoryMetaData, newFormFieldHistoryMetaData))
            {
                return false;
            }

            var currentDateTime = (currentFormFieldHistoryMetaData as IDateTimeFormFieldHistoryMetaData)?.DateTime;
            var newDateTime = (newFormFieldHistoryMetaData as IDateTimeFormFieldHistoryMetaData)?.DateTime;

            if (currentDateTime != newDateTime)
            {
                return false;
            }

            return true;
        }
    }
}
