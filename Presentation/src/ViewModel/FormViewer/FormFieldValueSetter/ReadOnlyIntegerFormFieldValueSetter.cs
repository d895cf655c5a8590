/*
 * Validates a long against the optional inclusive bounds of the template's read-only integer
 * metadata. Unless the latest history already matches, it queues the serialized value and its
 * history metadata in the caller's session. The order is content-type check, bounds,
 * serialization, then the duplicate test. The completed Task holds true when an entry was added
 * and false when the value was already current.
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
    public class ReadOnlyIntegerFormFieldValueSetter : BaseFormFieldValueSetter<long>
    {
        public ReadOnlyIntegerFormFieldValueSetter(ILogger logger, IFormFieldTemplateHelper fieldTemplateHelper, IFormFieldHistoryMetaDataFactory formFieldHistoryMetaDataFactory, Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory)
            : base(logger, fieldTemplateHelper, formFieldHistoryMetaDataFactory, formFieldValueSetterSessionFactory)
        {
        }

        /// <summary>
        /// Throws for an out-of-range value. Returns false, with nothing added to the session, when
        /// the latest history has the same serialized value and equal metadata.
        /// </summary>
        public override Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, long value, IDataInputInfo dataInputInfo, IFormFieldValueSetterSession formFieldValueSetterSession, IComputationInfo computationInfo = null)
        {
            CheckContentType(formField, FormFieldTemplateContentType.ReadOnlyInteger);

            var formFieldTemplate = formField.FormFieldTemplate;

            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, value: {value}]");

            var metaData = formFieldTemplate.MetaData as IReadOnlyIntegerFieldTemplateMetaData;
            // A null Min or Max leaves that side open, and equality with a bound is accepted. With
            // Min 1 and no Max, 0 throws, while 1 and any larger value pass.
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

            // Serializing through the template yields the same string form that the latest
            // history's stored value is compared against in the duplicate test below.
            var fieldHistoryValue = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, value);

            // Both checks must match for the write to be skipped. A value equal to the current one
            // but entered with different dataInputInfo or computationInfo still produces a new
            // history entry.
            var formFormFieldMetaData = FormFieldHistoryMetaDataFactory.CreateReadOnlyIntegerFormFieldHistoryMetaData(dataInputInfo, computationInfo);
            if (AreSameFieldHistoryValue(formField.LatestFormFieldHistory, fieldHistoryValue) && AreSameFieldHistoryMetaData(formField.LatestFormFieldHistory?.MetaData, formFormFieldMetaData))
            {
                Logger.Trace($"Latest field history for {formFieldTemplate?.ToLogString()}] is already set to value {formField.LatestFormFieldHistory?.RawValue}");

                return Task.FromResult(false);
            }

            // Only reached when something differs. The session receives the entry alongside the
            // form and owns what happens to it next.
            var fieldHistoryInfo = new StringBasedFormFieldHistoryInfo(formFieldTemplate, fieldHistoryValue, formFormFieldMetaData);
            formFieldValueSetterSession.AddFieldHistoryInfo(form, fieldHistoryInfo);

            return Task.FromResult(true);

        }
    }
}
