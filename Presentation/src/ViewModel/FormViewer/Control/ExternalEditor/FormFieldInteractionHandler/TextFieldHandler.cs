/*
 * Edits a Text field through a text input dialog. It prefills the dialog with the value extracted
 * from the latest field history, or null when extraction fails, and titles it with the field's
 * Property. A confirmed result is written through the string setter with manual input info, and
 * that setter's result is returned. Cancelling returns true without writing, and a non-editable
 * field returns false.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using System.Collections.Generic;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
    internal class TextFieldHandler :
        FormFieldHandlerAbstractBase
    {
        private readonly ITextInputService _textInputService;

        public TextFieldHandler(
            ILogger logger,
            IFormFieldTemplateHelper fieldTemplateHelper,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            ITextInputService textInputService)
            : base(logger, fieldTemplateHelper, formFieldValueSetterResolver)
        {
            textInputService.AssertNotNull(nameof(textInputService));
            _textInputService = textInputService;
        }

        /// <summary>
        /// Throws when the field is not a Text field.
        /// </summary>
        public override async Task<bool> HandleAsync(
            FormViewerFormFieldViewModel formField,
            FormViewerFieldBoxViewModel fieldBox,
            IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields)
        {
            if (formField.ContentType != FormFieldTemplateContentType.Text)
            {
                throw new Exception("Wrong form field content type.");
            }

            if (formField.IsEditable)
            {
                // The TryExtract pattern leaves initialText null when no value can be read, so the
                // dialog opens empty.
                var initialText = this.FieldTemplateHelper.TryExtractFieldHistoryValue(formField.FormFieldTemplate, formField.IsolationContainer.LatestFormFieldHistory, out string formFieldValue)
                    ? formFieldValue
                    : null;

                // Awaits the user, so the method does not finish until the dialog closes.
                var result = await this._textInputService.InputTextAsync(new TextInputConfiguration.Builder { Title = formField.Property, Text = initialText }.Build());
                // Cancelling the input skips the setter and yields true.
                if (result.Action == DataInputResultAction.Cancel)
                {
                    return true;
                }

                var textInputResult = result.Value;
                // Resolved per field template, so each template can have its own string setter.
                var setter = this.FormFieldValueSetterResolver.GetFormFieldValueSetter<string>(formField.FormFieldTemplate);
                var created = await setter.SetFieldValueAsync(
                    formField.Context.Form,
                    formField.ToFormFieldWrapper(),
                    this.WrapAllFormFields(formFields),
                    textInputResult.Text,
                    DataInputInfo.Manual);

                // True or false is reported exactly as the setter returned it.
                return created;
            }
            else
            {
                // Only traced; false is returned without showing the dialog.
                this.Logger.Trace($"Field {formField.FormFieldTemplate.Id} is disabled");
                return false;
            }
        }
    }
}
