/*
 * Handles Link fields through the shared picker-setter handler base, which it configures with the
 * Link content type and with a false value for ignoring interactions on non-editable fields.
 */
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Presentation.ViewModel.FormViewer.Control.FieldPickerSetter;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
    internal class LinkFieldHandler : FormFieldPickerSetterHandlerAbstractBase
    {
        public LinkFieldHandler(
            ILogger logger,
            IFormFieldTemplateHelper fieldTemplateHelper,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IFieldPickerSetterProvider fieldPickerSetterProvider)
            : base(logger, fieldTemplateHelper, formFieldValueSetterResolver, fieldPickerSetterProvider)
        {
        }

        protected override FormFieldTemplateContentType ExpectedContentType
            => FormFieldTemplateContentType.Link;

        /// <summary>
        /// Of the handlers here, this is the only one that overrides this flag.
        /// </summary>
        protected override bool IgnoreNonEditableFieldInteraction => false;
    }
}
