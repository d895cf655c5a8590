/*
 * Read-only string field. The value is fixed when the object is built and is returned unchanged as
 * text, with no date parsing or formatting in this class.
 */
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    /// <summary>
    /// Adds no members. The string is shown exactly as the caller formatted it, and a null value
    /// yields null text.
    /// </summary>
    public class FormAutoFillCreatedDateFieldViewModel : BaseFormAutoFillReadOnlyFieldViewModel<string>
    {
        public FormAutoFillCreatedDateFieldViewModel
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
