/*
 * Editable field that keeps its value as a string. The text is the stored string unchanged, or
 * null when unset, and copying is delegated only when the behavior is copiable.
 */
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    /// <summary>
    /// There is no integer parsing here. Any string assigned to Value, numeric or not, is returned
    /// as the field text.
    /// </summary>
    public class FormAutoFillIntegerFieldViewModel : BaseFormAutoFillFieldViewModel<string>
    {
        public FormAutoFillIntegerFieldViewModel
            (
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IFormFieldTemplate formFieldTemplate,
                IFormFieldAutoFillBehavior formFieldAutoFieldBehavior,
                bool isEditable
            )
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, formFieldAutoFieldBehavior, isEditable)
        {
        }
    }
}
