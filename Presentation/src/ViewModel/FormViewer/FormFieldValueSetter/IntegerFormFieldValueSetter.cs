/*
 * Records a new history entry for an integer field. It checks the field's content type and
 * enforces the optional Min and Max limits from the template metadata. It then serializes the
 * value and builds history metadata from the input and computation info. If both the serialized
 * value and the metadata match the field's latest history, nothing is recorded and the task yields
 * false. Otherwise the entry goes into the caller's session, which is not committed here, and the
 * task yields true.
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
    public class IntegerFormFieldValueSetter : BaseFormFieldValueSetter<long>
    {
        public IntegerFormFieldValueSetter(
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
            long value,
            IDataInputInfo dataInputInfo,
            IFormFieldValueSetterSession formFieldValueSetterSession,
            IComputationInfo computationInfo = null)
        {
            CheckContentType(formField, FormFieldTemplateContentType.Integer);

            var formFieldTemplate = formField.FormFieldTemplate;

            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, value: {value}]");

            // The template metadata is read as integer metadata. Each limit is optional and is
            // tested on its own, Min first.
            var metaData = formFieldTemplate.MetaData as IIntegerFieldTemplateMetaData;

            // Both limits are inclusive. With Min 1 and Max 10, a value of 0 fails here and 11
            // fails the Max test below, while 1 and 10 both pass. A failed limit throws before
            // anything is serialized or added to the session.
            if (metaData.Min.HasValue)
            {
                if (value < metaData.Min.Value)
                {
                    throw new Exception($"Value should be greater than or equal to {metaData.Min.Value}");
                }
            }
            if (metaData.Max.HasValue)
            {
                if (value > metaData.Max.Value)
                {
                    throw new Exception($"Value should be less than or equal to {metaData.Max.Value}");
                }
            }

            var valueAsString = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, value);
            var newMeta = FormFieldHistoryMetaDataFactory.CreateIntegerFormFieldHistoryMetaData(dataInputInfo, computationInfo);

            // A matching value alone does not skip the update. The same number entered with
            // different input or computation info still differs in metadata, so it produces a new
            // entry.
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
            // The third argument is false here. The PassFailNa setter passes true at this point.
            formFieldValueSetterSession.AddFieldHistoryInfo(form, formFieldHistoryInfo, false);

            return Task.FromResult(true);
        }
    }
}
