/*
 * Lets the user pick a time of day for a form field and stores it through the DateTime value
 * setter that the resolver returns for the field's template. The picker opens preset from the
 * field's latest history value, which the template helper reads. The action the user chooses then
 * decides the outcome. On cancel the method returns false and leaves the field untouched.
 * Otherwise it returns whatever the setter reports.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;

namespace Presentation.ViewModel.FormViewer.Control.FieldPickerSetter
{
    public class TimeFieldPickerSetter : BaseFieldPickerSetter
    {
        #region Fields

        private readonly IFormFieldTemplateHelper _formFieldTemplateHelper;
        private readonly IDateTimeInputService _dateTimeInputService;

        #endregion

        #region Instance Setup

        public TimeFieldPickerSetter(
            ILogger logger,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IFormFieldTemplateHelper formFieldTemplateHelper,
            IDateTimeInputService dateTimeInputService
        ) : base(
            logger: logger,
            formFieldValueSetterResolver: formFieldValueSetterResolver
        )
        {
            // Both services are checked here, while the logger and resolver are handed to the base
            // class.
            formFieldTemplateHelper.AssertNotNull(nameof(formFieldTemplateHelper));
            dateTimeInputService.AssertNotNull(nameof(dateTimeInputService));

            _formFieldTemplateHelper = formFieldTemplateHelper;
            _dateTimeInputService = dateTimeInputService;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens a time picker preset to the stored value and writes, clears or leaves the field
        /// depending on the action; returns false on cancel.
        /// </summary>
        public override async Task<bool> PickAndSetAsync(FormFieldWrapper currentFieldWrapper, System.Collections.Generic.IEnumerable<FormFieldWrapper> allFieldWrappers)
        {
            // Both branches below assign this, so the picker always receives a preset value.
            DateTime initialDateTimeValue;
            // Falls back to the current local time when the field has no history value that can be
            // read as a date and time.
            if (_formFieldTemplateHelper.TryExtractFieldHistoryValue(currentFieldWrapper.FormFieldTemplate, currentFieldWrapper.LatestFormFieldHistory, out DateTime initialDateTimeValueTemp))
            {
                initialDateTimeValue = initialDateTimeValueTemp;
            }
            else
            {
                initialDateTimeValue = DateTime.Now;
            }
            // Time mode limits the picker to a time of day, and the field's Property text becomes
            // its title.
            var result = await _dateTimeInputService.PickDateTimeAsync(
                new DateTimeInputConfiguration.Builder
                {
                    Title = currentFieldWrapper.FormFieldTemplate.Property,
                    InputMode = DateTimeInputMode.Time,
                    PresetValue = initialDateTimeValue,
                }
                .Build()
            );
            if (result.Action == DataInputResultAction.Cancel)
            {
                return false;
            }

            // The setter is resolved only after a non-cancel result and is typed to DateTime, so
            // the picker's value is passed through unchanged.
            var fieldValueSetter = FormFieldValueSetterResolver
                .GetFormFieldValueSetter<DateTime>(currentFieldWrapper.FormFieldTemplate);

            // Any action other than OK or Canceled clears the field.
            if (result.Action == DataInputResultAction.Set)
            {
                // Manual records the value as entered by hand, and the setter's boolean is
                // returned as the method's result.
                return await fieldValueSetter.SetFieldValueAsync(currentFieldWrapper.Form, currentFieldWrapper, allFieldWrappers, result.Value, DataInputInfo.Manual);
            }
            else
            {
                // Clearing also returns the setter's own result rather than a fixed true.
                return await fieldValueSetter.ClearFieldValueAsync(currentFieldWrapper.Form, currentFieldWrapper, allFieldWrappers, DataInputInfo.Manual);
            }
        }

        #endregion
    }
}
