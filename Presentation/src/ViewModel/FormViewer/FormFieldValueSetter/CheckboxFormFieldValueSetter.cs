/*
 * Writes a checkbox field's value. After checking the field's content type, it serializes the
 * incoming string through the template helper and records it with checkbox metadata built from the
 * data input info. If the latest history already holds that serialized value with matching
 * metadata, nothing is queued and false is returned. Otherwise a string-based history info is
 * added to the given session and true is returned. The work is synchronous, so results are wrapped
 * in completed tasks, and committing is left to the caller or the base class.
 */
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
    public class CheckboxFormFieldValueSetter : BaseFormFieldValueSetter<string>
    {
        public CheckboxFormFieldValueSetter(ILogger logger, IFormFieldTemplateHelper fieldTemplateHelper, IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory, System.Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory) : base(logger, fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
        {
        }

        public override Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, string value, IDataInputInfo dataInputInfo, IFormFieldValueSetterSession formFieldValueSetterSession, IComputationInfo computationInfo = null)
        {            
            CheckContentType(formField, FormFieldTemplateContentType.Checkbox);

            IFormFieldTemplate formFieldTemplate = formField.FormFieldTemplate;

            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, value: {value}]");

            // The serialized form, not the raw input, is what gets compared with the latest
            // RawValue and stored. Two inputs that serialize alike therefore count as the same
            // value.
            string serializedValue = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, value);

            ICheckboxFormFieldHistoryMetaData newFormFieldHistoryMetaData = FormFieldHistoryMetaDataFactory.CreateCheckboxFormFieldHistoryMetaData(dataInputInfo);

            if (AreSameFieldHistoryValue(formField.LatestFormFieldHistory, serializedValue))
            {
                if (AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, newFormFieldHistoryMetaData))
                {
                    Logger.Trace("Latest field history for " + formFieldTemplate?.ToLogString() + "] is already set to value " + formField.LatestFormFieldHistory?.RawValue);
                    return Task.FromResult(false);
                }
            }

            StringBasedFormFieldHistoryInfo formFieldHistoryInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, serializedValue, newFormFieldHistoryMetaData);
            // Queued with true, whereas clearing in the base class passes false.
            formFieldValueSetterSession.AddFieldHistoryInfo(form, formFieldHistoryInfo, true);

            return Task.FromResult(true);
        }
    }
}
