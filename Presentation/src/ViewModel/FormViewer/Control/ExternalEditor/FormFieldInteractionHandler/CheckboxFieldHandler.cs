/*
 * Handles a tap on a checkbox form field as a toggle. It compares the value carried by the tapped
 * field box with the value in the field's latest history entry, then either writes the box value
 * or clears the field through the string value setter resolved for the template. Either change is
 * recorded as manual input. Non-editable fields are logged and left unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using EntitySynchronizer.Contract.Entity;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
	internal class CheckboxFieldHandler : FormFieldHandlerAbstractBase
	{
		public CheckboxFieldHandler(
			ILogger logger,
			IFormFieldTemplateHelper fieldTemplateHelper,
			IFormFieldValueSetterResolver formFieldValueSetterResolver) :
				base(logger, fieldTemplateHelper, formFieldValueSetterResolver)
		{
		}
		
		public override async Task<bool> HandleAsync(FormViewerFormFieldViewModel formField, FormViewerFieldBoxViewModel fieldBox, IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields)
		{
			// A mismatch means the handler was registered for another content type, so it throws
			// instead of returning false.
			if (formField.ContentType != FormFieldTemplateContentType.Checkbox)
			{
				throw new System.Exception("Wrong form field content type.");
			}

			if (!formField.IsEditable)
			{
				Logger.Trace($"Field {formField.FormFieldTemplate.Id} is disabled");
				return false;
			}
			
			// The box value is the value this box stands for when checked, and it is written as a
			// string.
			var newValue = fieldBox.Attributes.Value.Value;
			
			var formFieldValueSetter = FormFieldValueSetterResolver.GetFormFieldValueSetter<string>(formField.FormFieldTemplate);

			// With no history entry the previous value stays empty, so any non-empty box value
			// counts as a change and is set.
			var previousValue = string.Empty;
			if (FieldTemplateHelper.TryExtractFieldHistoryValue(formField.FormFieldTemplate, formField.IsolationContainer.LatestFormFieldHistory, out string historyValue))
			{
				previousValue = historyValue;
			}
			
			// This makes the tap a toggle. If the history holds v and the box value is v, the
			// field is cleared. If the history is empty and the box value is v, v is set.
			if (previousValue != newValue)
			{
				return await formFieldValueSetter.SetFieldValueAsync(formField.Context.Form, formField.ToFormFieldWrapper(), WrapAllFormFields(formFields), newValue, DataInputInfo.Manual, null, null);
			}

			return await formFieldValueSetter.ClearFieldValueAsync(formField.Context.Form, formField.ToFormFieldWrapper(), WrapAllFormFields(formFields), DataInputInfo.Manual, null, null);
	    }
	}
}
