/*
 * String-valued field view model that adds nothing to the generic base. All constructor arguments,
 * including isEditable, pass through unchanged.
 */
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public class FormAutoFillTimeFieldViewModel : BaseFormAutoFillFieldViewModel<string>
    {
        /// <summary>
        /// The value is held as a string like the other string fields, so no time type is parsed
        /// here.
        /// </summary>
        public FormAutoFillTimeFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker, IFormFieldTemplate formFieldTemplate,
            IFormFieldAutoFillBehavior formFieldAutoFieldBehavior, bool isEditable)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, formFieldAutoFieldBehavior,
                isEditable)
        {
        }
    }
}
