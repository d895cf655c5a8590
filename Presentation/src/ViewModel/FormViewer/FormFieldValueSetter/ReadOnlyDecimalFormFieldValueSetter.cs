/*
 * Checks a decimal against the optional inclusive Min and Max in the field template's metadata,
 * then compares it with the field's latest history. If it differs, the value goes into the
 * caller's session as a new string-based history entry. The content-type check runs first, then
 * the bounds, then serialization and the duplicate test. The returned Task is already completed
 * and holds true only when an entry was added.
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
    public class ReadOnlyDecimalFormFieldValueSetter : BaseFormFieldValueSetter<decimal>
    {
        public ReadOnlyDecimalFormFieldValueSetter(ILogger logger, IFormFieldTemplateHelper fieldTemplateHelper, IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory, Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory)
            : base(logger, fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
        {
        }

        /// <summary>
        /// Returns false without touching the session when the latest history already holds the
        /// same serialized value and equal metadata. A value outside the bounds throws before
        /// anything is serialized.
        /// </summary>
        public override Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField,
            IEnumerable<FormFieldWrapper> allFormFields, decimal value, IDataInputInfo dataInputInfo,
            IFormFieldValueSetterSession formFieldValueSetterSession, IComputationInfo computationInfo = null)
        {
            CheckContentType(formField, FormFieldTemplateContentType.ReadOnlyDecimal);

            var formFieldTemplate = formField.FormFieldTemplate;

            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, value: {value}]");

            var metaData = formFieldTemplate.MetaData as IDecimalFieldTemplateMetaData;
            // Each bound is skipped when null, and both are inclusive. With Min 0 and Max 100, the
            // value 100 passes, while 150 throws with a message naming 100.
            if (metaData.Min != null)
            {
                if (value < metaData.Min.Value)
                {
                    throw new Exception($"Value should be greater than or equal to {metaData.Min.Value}");
                }
            }

            if (metaData.Max != null)
            {
                if (value > metaData.Max.Value)
                {
                    throw new Exception($"Value should be less than or equal to {metaData.Max.Value}");
                }
            }

            var fieldHistoryValue = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, value);

            // The write is skipped only if both parts match: the serialized text and the metadata
            // built from dataInputInfo and computationInfo. A changed computationInfo alone still
            // yields a new entry.
            var formFormFieldMetaData = FormFieldHistoryMetaDataFactory.CreateReadOnlyDecimalFormFieldHistoryMetaData(dataInputInfo, computationInfo);
            if (AreSameFieldHistoryValue(formField.LatestFormFieldHistory, fieldHistoryValue) && AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, formFormFieldMetaData))
            {
                Logger.Trace($"Latest field history for {formFieldTemplate?.ToLogString()}] is already set to value {formField.LatestFormFieldHistory?.RawValue}");

                return Task.FromResult(false);
            }

            // Reached only when the value or the metadata differs. The entry is handed to the
            // session together with the form rather than applied to the field here.
            var fieldHistoryInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, fieldHistoryValue, formFormFieldMetaData);
            formFieldValueSetterSession.AddFieldHistoryInfo(form, fieldHistoryInfo);

            return Task.FromResult(true);
        }
    }
}
