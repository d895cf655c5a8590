/*
 * Records a new history entry for a read-only date field. The date goes into the serialized value
 * and also into the history metadata, together with the input and computation info. The overridden
 * metadata comparison adds a date check. A repeat therefore counts as unchanged only when the
 * serialized string, the base metadata and the stored date all match. An unchanged value yields
 * false and nothing is recorded. Otherwise the entry is added to the caller's session without a
 * commit and the result is true. No range check is applied to the date.
 */
using Business.Contract.Factory.Form.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Presentation.Extension.Entity.Form;
using System;
using System.Threading.Tasks;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class ReadOnlyDateFormFieldValueSetter : BaseFormFieldValueSetter<DateTime>
    {
        public ReadOnlyDateFormFieldValueSetter(
            ILogger logger,
            IFormFieldTemplateHelper fieldTemplateHelper,
            IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory,
            Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory)
            : base(logger, fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
        {
        }

        public override Task<bool> SetFieldValueAsync(
            IForm form,
            FormFieldWrapper formField,
            System.Collections.Generic.IEnumerable<FormFieldWrapper> allFormFields,
            DateTime value,
            IDataInputInfo dataInputInfo,
            IFormFieldValueSetterSession formFieldValueSetterSession,
            IComputationInfo computationInfo = null)
        {
            CheckContentType(formField, FormFieldTemplateContentType.ReadOnlyDate);

            var formFieldTemplate = formField.FormFieldTemplate;

            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, value: {value}]");

            var valueAsString = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, value);
            // Storing the date in the metadata lets the comparison below treat two dates as
            // different even when their serialized strings match.
            var newMeta = FormFieldHistoryMetaDataFactory.CreateReadOnlyDateFormFieldHistoryMetaData(value, dataInputInfo, computationInfo);

            var isLatestValueHasSameValue = AreSameFieldHistoryValue(formField.LatestFormFieldHistory, valueAsString);
            if (isLatestValueHasSameValue)
            {
                if (AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, newMeta))
                {
                    Logger.Trace($"Latest field history for {formFieldTemplate?.ToLogString()}] is already set to value {formField.LatestFormFieldHistory?.RawValue}");
                    return Task.FromResult(false);
                }
            }

            var formFieldHistoryInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, valueAsString, newMeta);
            formFieldValueSetterSession.AddFieldHistoryInfo(form, formFieldHistoryInfo, false);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Runs the base comparison first, then compares the dates read from each side as read-only
        /// date metadata. A side holding another metadata type gives no date. If both dates are
        /// missing the result is equal; if exactly one is missing it is different.
        /// </summary>
        protected override bool AreSameFieldHistoryMetaData(IFormFieldHistoryMetaData currentFormFieldHistoryMetaData, IFormFieldHistoryMetaData newFormFieldHistoryMetaData)
        {
            if (!base.AreSameFieldHistoryMetaData(currentFormFieldHistoryMetaData, newFormFieldHistoryMetaData))
            {
                return false;
            }

            var currentDate = (currentFormFieldHistoryMetaData as IReadOnlyDateFormFieldHistoryMetaData)?.Date;
            var newDate = (newFormFieldHistoryMetaData as IReadOnlyDateFormFieldHistoryMetaData)?.Date;

            if(currentDate.HasValue != newDate.HasValue)
            {
                return false;
            }

            if (!currentDate.HasValue)
            {
                return true;
            }


            // DateTime equality compares ticks and ignores Kind. Two dates with equal ticks but
            // one marked Utc and one Local therefore count as the same.
            return currentDate == newDate;
        }
    }
}
