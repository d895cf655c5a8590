/*
 * Serializes a string for a read-only text field and compares it with the field's latest history.
 * When the value or the metadata differs, it queues a new history entry in the caller's session.
 * No length or content rules are applied; only the content type is checked. The completed Task
 * holds true when an entry was added.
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
using Presentation.Extension.Entity.Form;
using Business.Contract.Model.Common.Field.History.MetaData;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class ReadOnlyTextFormFieldValueSetter : BaseFormFieldValueSetter<string>
    {
        public ReadOnlyTextFormFieldValueSetter(ILogger logger, IFormFieldTemplateHelper fieldTemplateHelper, IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory, Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory)
            : base(logger, fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
        {
        }

        /// <summary>
        /// Returns false and leaves the session unchanged when the latest history has the same
        /// serialized value and equal metadata built from dataInputInfo and computationInfo.
        /// </summary>
        public override Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, string value, IDataInputInfo dataInputInfo, IFormFieldValueSetterSession formFieldValueSetterSession, IComputationInfo computationInfo = null)
        {
            CheckContentType(formField, FormFieldTemplateContentType.ReadOnlyText);

            var formFieldTemplate = formField.FormFieldTemplate;

            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, value: {value}]");

            // The string is passed to the template helper as given. Whatever form it produces,
            // including for null or empty input, is what the duplicate test compares.
            var fieldHistoryValue = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, value);

            // The skip needs a match on both value and metadata. Re-entering the same text with
            // different input or computation details still adds an entry.
            var formFormFieldMetaData = FormFieldHistoryMetaDataFactory.CreateReadOnlyTextFormFieldHistoryMetaData(dataInputInfo, computationInfo);
            if (AreSameFieldHistoryValue(formField.LatestFormFieldHistory, fieldHistoryValue) && AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, formFormFieldMetaData))
            {
                Logger.Trace($"Latest field history for {formFieldTemplate?.ToLogString()}] is already set to value {formField.LatestFormFieldHistory?.RawValue}");

                return Task.FromResult(false);
            }

            // The new entry goes to the session together with the form instead of being written to
            // the field directly.
            var fieldHistoryInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, fieldHistoryValue, formFormFieldMetaData);
            formFieldValueSetterSession.AddFieldHistoryInfo(form, fieldHistoryInfo);

            return Task.FromResult(true);
        }
    }
}
