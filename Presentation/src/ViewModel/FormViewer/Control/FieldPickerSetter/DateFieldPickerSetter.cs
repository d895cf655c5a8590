/*
 * Lets the user pick a date for a date-only form field through a date input dialog, then stores or
 * clears that field's value. The dialog is titled with the template's Property, opens in Date mode
 * and is preset with the value read from the field's latest history. Cancel leaves the field
 * untouched and returns false. Set writes the picked DateTime through the setter that the base
 * class's resolver returns for this template. Any other action clears the field. Both writes are
 * marked as manual input, and their boolean result is passed back to the caller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;

namespace Presentation.ViewModel.FormViewer.Control.FieldPickerSetter
{
    public class DateFieldPickerSetter : BaseFieldPickerSetter
    {
        private readonly IFormFieldTemplateHelper _formFieldTemplateHelper;
        private readonly IDateTimeInputService _dateTimeInputService;

        public DateFieldPickerSetter(ILogger logger, IFormFieldValueSetterResolver formFieldValueSetterResolver, IFormFieldTemplateHelper formFieldTemplateHelper, IDateTimeInputService dateTimeInputService) : base(logger, formFieldValueSetterResolver)
        {
            formFieldTemplateHelper.AssertNotNull(nameof(formFieldTemplateHelper));
            dateTimeInputService.AssertNotNull(nameof(dateTimeInputService));

            _formFieldTemplateHelper = formFieldTemplateHelper;
            _dateTimeInputService = dateTimeInputService;
        }

        public override async Task<bool> PickAndSetAsync(FormFieldWrapper currentFieldWrapper, IEnumerable<FormFieldWrapper> allFieldWrappers)
        {
            // When the helper cannot extract a DateTime from the template and latest history, the
            // dialog is preset with the current local time instead.
            var extractedHistoryValue = _formFieldTemplateHelper.TryExtractFieldHistoryValue(currentFieldWrapper.FormFieldTemplate, currentFieldWrapper.LatestFormFieldHistory, out System.DateTime value) ? value : System.DateTime.Now;
            var result = await _dateTimeInputService.PickDateTimeAsync(new DateTimeInputConfiguration.Builder {Title = currentFieldWrapper.FormFieldTemplate.Property, InputMode = DateTimeInputMode.Date, PresetValue = extractedHistoryValue}.Build());
            // Returning false here tells the caller that nothing was written.
            if (result.Action == DataInputResultAction.Cancel)
            {
                return false;
            }

            // The setter is resolved only after a non-cancel answer, typed to DateTime to match
            // the picked value.
            var fieldValueSetter = FormFieldValueSetterResolver.GetFormFieldValueSetter<System.DateTime>(currentFieldWrapper.FormFieldTemplate);
            if (result.Action == DataInputResultAction.Set)
            {
                return await fieldValueSetter.SetFieldValueAsync(currentFieldWrapper.Form, currentFieldWrapper,
                    allFieldWrappers, result.Value, DataInputInfo.Manual);
            }

            // Every action other than Cancel or Set, such as a clear request from the dialog, ends
            // here and removes the value.
            return await fieldValueSetter.ClearFieldValueAsync(currentFieldWrapper.Form, currentFieldWrapper,
                allFieldWrappers, DataInputInfo.Manual);
        }
    }
}
