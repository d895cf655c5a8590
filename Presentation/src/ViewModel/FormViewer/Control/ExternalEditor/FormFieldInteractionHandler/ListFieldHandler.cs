/*
 * Handles List fields through the shared picker-setter handler base; the content type it reports
 * is its only specific setting.
 */
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Presentation.ViewModel.FormViewer.Control.FieldPickerSetter;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
    internal class ListFieldHandler : FormFieldPickerSetterHandlerAbstractBase
    {
        public ListFieldHandler(
            ILogger logger,
            IFormFieldTemplateHelper fieldTemplateHelper,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IFieldPickerSetterProvider fieldPickerSetterProvider)
            : base(logger, fieldTemplateHelper, formFieldValueSetterResolver, fieldPickerSetterProvider)
        {
        }

        /// <summary>
        /// Compared by the base handler against the field it is given.
        /// </summary>
        protected override FormFieldTemplateContentType ExpectedContentType
            => FormFieldTemplateContentType.List;
    }
}
