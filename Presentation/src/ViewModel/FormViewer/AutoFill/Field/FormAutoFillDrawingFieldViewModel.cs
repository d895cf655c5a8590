/*
 * Read-only field holding a plain string fixed at construction. Unlike the image fields it loads
 * no stream, and the string is returned as is as the field text.
 */
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    /// <summary>
    /// Takes INotCopiableFormFieldAutoFillBehavior, so copying always completes with false. A null
    /// value yields null text.
    /// </summary>
    public class FormAutoFillDrawingFieldViewModel : BaseFormAutoFillReadOnlyFieldViewModel<string>
    {
        public FormAutoFillDrawingFieldViewModel
            (
                ILogger logger,
                ISchedulerProvider schedulerProvider,                
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IFormFieldTemplate formFieldTemplate,
                INotCopiableFormFieldAutoFillBehavior autoFillBehavior,
                bool isEditable,
                string value
            )
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, autoFillBehavior, isEditable, value)
        {
        }
    }
}
