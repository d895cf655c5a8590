/*
 * Checkbox field with a boolean value. A ticked box turns into the checked value given at
 * construction, and an unticked box turns into an empty string.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public class FormAutoFillCheckboxFieldViewModel : BaseFormAutoFillFieldViewModel<bool>
    {
        /// <summary>
        /// Stored as given, with no check, so a null here makes a ticked box yield null.
        /// </summary>
        private readonly string _checkedValue;

        public FormAutoFillCheckboxFieldViewModel
            (
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IFormFieldTemplate formFieldTemplate,
                IFormFieldAutoFillBehavior formFieldAutoFieldBehavior,
                bool isEditable,
                string checkedValue
            )
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, formFieldAutoFieldBehavior, isEditable)
        {
            _checkedValue = checkedValue;
        }

        public override Task<string> GetFieldStringValueAsync()
        {
            // For example, with checkedValue "Yes", a true Value gives "Yes" and a false Value
            // gives "".
            return Task.FromResult(Value ? _checkedValue : string.Empty);
        }
    }
}
