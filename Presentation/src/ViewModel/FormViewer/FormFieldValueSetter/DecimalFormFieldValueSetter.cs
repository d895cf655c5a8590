/*
 * Records a decimal value on a decimal field as a new history entry in the session, after checking
 * it against the template's optional bounds. SetFieldValueAsync checks the content type, validates
 * the range, serializes the value, and builds decimal metadata from the input info and optional
 * computation info. If the latest history already holds the same serialized value with equal
 * metadata, it returns false and queues nothing. Otherwise it adds the entry to the session and
 * returns true, all synchronously through a completed task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Factory.Form.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using EntitySynchronizer.Contract.Entity;
using Presentation.Extension.Entity.Form;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class DecimalFormFieldValueSetter : BaseFormFieldValueSetter<decimal>
    {
        public DecimalFormFieldValueSetter(ILogger logger, IFormFieldTemplateHelper fieldTemplateHelper,
            IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory, Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory) :
            base(logger, fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
        {
        }

        public override Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, decimal value, IDataInputInfo dataInputInfo,
            IFormFieldValueSetterSession formFieldValueSetterSession, IComputationInfo? computationInfo = null)
        {
            // Checked before the value is logged or range-checked.
            CheckContentType(formField, FormFieldTemplateContentType.Decimal);

            var formFieldTemplate = formField.FormFieldTemplate;

            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, value: {value}]");

            // The template metadata must be decimal template metadata, because the result of this
            // cast is dereferenced directly below.
            var decimalFormFieldTemplateMetaData = formFieldTemplate.MetaData as IDecimalFieldTemplateMetaData;

            // Both bounds are inclusive and each one is optional. With Min 0 and Max 10, the
            // values 0 and 10 pass, while -1 or 10.5 throw before anything is serialized.
            if (decimalFormFieldTemplateMetaData!.Min != null)
            {
                var min = decimalFormFieldTemplateMetaData.Min.Value;

                if (value < min) throw new Exception($"Value should be greater than or equal to {min}");
            }

            if (decimalFormFieldTemplateMetaData.Max != null)
            {
                var max = decimalFormFieldTemplateMetaData.Max.Value;

                if (value > max) throw new Exception($"Value should be less than or equal to {max}");
            }

            var serializedHistoryValue = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, value);
            // The metadata is built without the value, so duplicate detection rests on the
            // serialized value and the base metadata comparison.
            var newFormFieldHistoryMetaData = FormFieldHistoryMetaDataFactory.CreateDecimalFormFieldHistoryMetaData(dataInputInfo, computationInfo);

            // An equal value with equal metadata returns false, so callers can tell that no
            // history entry was added.
            if (AreSameFieldHistoryValue(formField.LatestFormFieldHistory, serializedHistoryValue) &&
                AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, newFormFieldHistoryMetaData))
            {
                Logger.Trace($"Latest field history for {formFieldTemplate?.ToLogString()}] is already set to value {formField.LatestFormFieldHistory?.RawValue}");
                return Task.FromResult(false);
            }

            var newFormFieldHistoryInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate!, serializedHistoryValue!, newFormFieldHistoryMetaData);
            formFieldValueSetterSession.AddFieldHistoryInfo(form, newFormFieldHistoryInfo);

            return Task.FromResult(true);
        }
    }
}
