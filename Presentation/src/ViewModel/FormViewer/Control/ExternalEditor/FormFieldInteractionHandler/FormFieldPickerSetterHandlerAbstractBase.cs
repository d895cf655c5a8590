/*
 * Base for handlers whose value is chosen in a picker rather than typed. After checking the
 * content type and editability, it gets a picker setter for the field's template and lets it pick
 * and store the value, given the tapped field and all form fields. The setter is disposed when
 * done. Subclasses supply only the expected content type and may allow interactions on
 * non-editable fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using Presentation.ViewModel.FormViewer.Control.FieldPickerSetter;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
	internal abstract class FormFieldPickerSetterHandlerAbstractBase : FormFieldHandlerAbstractBase
	{
		private readonly IFieldPickerSetterProvider _fieldPickerSetterProvider;
		
		protected FormFieldPickerSetterHandlerAbstractBase(
			ILogger logger,
			IFormFieldTemplateHelper fieldTemplateHelper,
			IFormFieldValueSetterResolver formFieldValueSetterResolver,
			IFieldPickerSetterProvider fieldPickerSetterProvider) : 
				base(logger, fieldTemplateHelper, formFieldValueSetterResolver)
		{
			fieldPickerSetterProvider.AssertNotNull(nameof(fieldPickerSetterProvider));

			_fieldPickerSetterProvider = fieldPickerSetterProvider;
		}
		
		protected abstract FormFieldTemplateContentType ExpectedContentType { get; }
		
		/// <summary>
		/// A subclass that overrides this to false lets the picker open even for non-editable
		/// fields.
		/// </summary>
		protected virtual bool IgnoreNonEditableFieldInteraction => true;
		
		public override async Task<bool> HandleAsync(FormViewerFormFieldViewModel formField, FormViewerFieldBoxViewModel fieldBox, IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields)
		{
			if (formField.ContentType != ExpectedContentType)
			{
				throw new System.Exception("Wrong form field content type.");
			}

			if (!formField.IsEditable && IgnoreNonEditableFieldInteraction)
			{
				Logger.Trace($"Field {formField.FormFieldTemplate.Id} is disabled");
				return false;
			}

			// The using block disposes the setter once the awaited pick completes, including when
			// the pick throws.
			using (var handler = _fieldPickerSetterProvider.GetFieldPickerSetter(formField.FormFieldTemplate))
			{
				return await handler.PickAndSetAsync(formField.ToFormFieldWrapper(), formFields.Values.Select(x => x.ToFormFieldWrapper()));
			}
		}
	}
}
