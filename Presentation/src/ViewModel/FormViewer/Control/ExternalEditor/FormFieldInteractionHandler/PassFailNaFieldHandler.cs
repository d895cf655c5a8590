/*
 * Handles a tap on a PassFailNa field by moving its value one step. It reads the latest history
 * value, or None if there is none, and asks GetNextValue for the next value. That value is written
 * through the PassFailNa setter, or the field is cleared when the next value is None or the enum
 * default.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using System.Collections.Generic;
using Presentation.Extension.Entity.Common;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
    internal class PassFailNaFieldHandler :
        FormFieldHandlerAbstractBase
    {
        public PassFailNaFieldHandler(
            ILogger logger,
            IFormFieldTemplateHelper fieldTemplateHelper,
            IFormFieldValueSetterResolver formFieldValueSetterResolver)
            : base(logger, fieldTemplateHelper, formFieldValueSetterResolver)
        {
        }

        /// <summary>
        /// Returns the setter's result, or false when the field is not editable.
        /// </summary>
        public override async Task<bool> HandleAsync(
            FormViewerFormFieldViewModel formField,
            FormViewerFieldBoxViewModel fieldBox,
            IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields)
        {
            // Throws a plain Exception on a field of the wrong type instead of returning false.
            if (formField.ContentType != FormFieldTemplateContentType.PassFailNa)
            {
                throw new Exception("Wrong form field content type.");
            }

            // A non-editable field is only traced, and false is returned without touching the
            // value.
            if (!formField.IsEditable)
            {
                Logger.Trace($"Field {formField.FormFieldTemplate.Id} is disabled");
                return false;
            }

            // If the latest history is missing or of another type, the cast gives null and the
            // current value is None.
            var history = formField.IsolationContainer.LatestFormFieldHistory as IPassFailNaFormFieldHistory;
            var currentValue = history != null
                ? history.Value.ToPresentationEnumType()
                : PassFailNa.None;

            var nextValue = currentValue.GetNextValue();
            var setter = this.FormFieldValueSetterResolver.GetFormFieldValueSetter<PassFailNa>(formField.FormFieldTemplate);

            // Both None and the default enum value lead to clearing rather than storing a value.
            if (nextValue != PassFailNa.None && nextValue != default(PassFailNa))
            {
                return await setter.SetFieldValueAsync(
                        formField.Context.Form,
                        formField.ToFormFieldWrapper(),
                        this.WrapAllFormFields(formFields),
                        nextValue,
                        DataInputInfo.Manual);
            }
            else
            {
                return await setter.ClearFieldValueAsync(
                        formField.Context.Form,
                        formField.ToFormFieldWrapper(),
                        this.WrapAllFormFields(formFields),
                        DataInputInfo.Manual);
            }
        }
    }
}
