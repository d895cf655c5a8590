/*
 * Editable field that holds its value as a string. The value can be set within the assembly and
 * raises change notifications, and its text is the string itself, or null when unset.
 */
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    /// <summary>
    /// Copying goes to the behavior only if it implements ICopiableFormFieldAutoFillBehavior.
    /// Otherwise the attempt completes with false.
    /// </summary>
    public class FormAutoFillDateTimeFieldViewModel : BaseFormAutoFillFieldViewModel<string>
    {
        public FormAutoFillDateTimeFieldViewModel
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
