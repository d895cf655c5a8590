/*
 * Records a date value on a date field as a new history entry in the given session, unless nothing
 * would change. SetFieldValueAsync checks the content type, serializes the value through the
 * template helper, and builds date metadata from the value, input info and optional computation
 * info. When both the serialized value and the metadata equal those of the latest history, it
 * returns false and queues nothing. Otherwise it adds a history entry to the session and returns
 * true. All work is synchronous and is handed back as a completed task.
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
    public class DateFormFieldValueSetter : BaseFormFieldValueSetter<DateTime>
    {
        public DateFormFieldValueSetter(ILogger logger, IFormFieldTemplateHelper fieldTemplateHelper,
            IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory, Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory) :
            base(logger, fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
        {
        }

        public override Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, DateTime value, IDataInputInfo dataInputInfo,
            IFormFieldValueSetterSession formFieldValueSetterSession, IComputationInfo? computationInfo = null)
        {
            // Runs before anything is logged or serialized.
            CheckContentType(formField, FormFieldTemplateContentType.Date);

            var formFieldTemplate = formField.FormFieldTemplate;

            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, value: {value}]");

            var serializedHistoryValue = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, value);
            var newFormFieldHistoryMetaData = FormFieldHistoryMetaDataFactory.CreateDateFormFieldHistoryMetaData(value, dataInputInfo, computationInfo);

            // Skipping equal entries stops repeated sets with the same date and input info from
            // adding duplicate history. A null latest history is passed on as is to both
            // comparisons.
            if (AreSameFieldHistoryValue(formField.LatestFormFieldHistory, serializedHistoryValue) &&
                AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, newFormFieldHistoryMetaData))
            {
                Logger.Trace($"Latest field history for {formFieldTemplate?.ToLogString()}] is already set to value {formField.LatestFormFieldHistory?.RawValue}");
                return Task.FromResult(false);
            }

            var newFormFieldHistoryInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate!, serializedHistoryValue!, newFormFieldHistoryMetaData);
            // The entry is only queued in the session; nothing is written to the form here.
            formFieldValueSetterSession.AddFieldHistoryInfo(form, newFormFieldHistoryInfo);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Extends the base comparison with the stored date. Metadata that is not date metadata
        /// counts as a null date, so a date compared with a null date is unequal. Two null dates
        /// are equal once the base check has passed.
        /// </summary>
        protected override bool AreSameFieldHistoryMetaData(IFormFieldHistoryMetaData? currentFormFieldHistoryMetaData, IFormFieldHistoryMetaData? newFormFieldHistoryMetaData)
        {
            if (!base.AreSameFieldHistoryMetaData(currentFormFieldHistoryMetaData, newFormFieldHistoryMetaData))
            {
                return false;
            }

            var currentDate = (currentFormFieldHistoryMetaData as IDateFormFieldHistoryMetaData)?.Date;
            var newDate = (newFormFieldHistoryMetaData as IDateFormFieldHistoryMetaData)?.Date;

            if (currentDate != newDate)
            {
                return false;
            }

            return true;
        }
    }
}
