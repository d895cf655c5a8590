/*
 * Applies the shared picker-based handling to date fields. The base throws for any field whose
 * content type is not Date and skips non-editable fields. Otherwise it lets the picker setter
 * resolved for the field's template pick and store the value.
 */
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Presentation.ViewModel.FormViewer.Control.FieldPickerSetter;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
	internal class DateFieldHandler : FormFieldPickerSetterHandlerAbstractBase
	{
		public DateFieldHandler(
			ILogger logger,
			IFormFieldTemplateHelper fieldTemplateHelper,
			IFormFieldValueSetterResolver formFieldValueSetterResolver,
			IFieldPickerSetterProvider fieldPickerSetterProvider) :
				base(logger, fieldTemplateHelper, formFieldValueSetterResolver, fieldPickerSetterProvider)
		{
		}
		
		protected override FormFieldTemplateContentType ExpectedContentType => FormFieldTemplateContentType.Date;
	}
}
