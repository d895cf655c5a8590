/*
 * Records a new history entry for a pass/fail/NA field. After the content-type check it accepts
 * only the three defined enum members. It converts the value to its business enum form for
 * serialization and builds history metadata from the input info alone. If both the serialized
 * value and the metadata match the latest history, it returns false without recording anything.
 * Otherwise it adds the entry to the caller's session and returns true.
 */
using Business.Contract.Extension.Model.Common;
using Business.Contract.Factory.Form.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Presentation.Extension.Entity.Common;
using Presentation.Extension.Entity.Form;
using Presentation.ViewModel.Common;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class PassFailNaFormFieldValueSetter : BaseFormFieldValueSetter<PassFailNa>
    {
        public PassFailNaFormFieldValueSetter(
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
            PassFailNa value,
            IDataInputInfo dataInputInfo,
            IFormFieldValueSetterSession formFieldValueSetterSession,
            IComputationInfo computationInfo = null)
        {
            CheckContentType(formField, FormFieldTemplateContentType.PassFailNa);

            var formFieldTemplate = formField.FormFieldTemplate;

            // An enum variable can hold numeric values that have no named member, for example an
            // undefined number cast to PassFailNa. This list rejects anything other than Pass,
            // Fail and NA with an ArgumentException before anything is logged or recorded.
            if (!(new[]
            {
                PassFailNa.Pass,
                PassFailNa.Fail,
                PassFailNa.NA
            }.Contains(value)))
            {
                // only accept the value which are defined in domain model
                throw new ArgumentException($"Incorrect value {value}");
            }

            Logger.Debug($"Setting field value [FormId: {form.Id}, FormTemplateId: {formFieldTemplate.Id}, value: {value}]");

            // The value is converted to its business enum form before serialization, so the stored
            // string reflects that converted form.
            var valueAsString = FieldTemplateHelper.SerializeFieldHistoryValue(formFieldTemplate, value.ToBusinessEnumType());
            // Unlike the integer and read-only date setters, this metadata is built without
            // computationInfo.
            var newMeta = FormFieldHistoryMetaDataFactory.CreatePassFailNaFormFieldHistoryMetaData(dataInputInfo);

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
            // This setter passes true as the third argument, where the other setters shown pass
            // false.
            formFieldValueSetterSession.AddFieldHistoryInfo(form, formFieldHistoryInfo, true);

            return Task.FromResult(true);
        }
    }
}
