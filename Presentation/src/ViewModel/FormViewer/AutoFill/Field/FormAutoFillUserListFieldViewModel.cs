/*
 * String-valued field view model with no members of its own. All constructor arguments, including
 * the template, the behavior and isEditable, go unchanged to the generic base.
 */
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public class
        FormAutoFillUserListFieldViewModel : BaseFormAutoFillFieldViewModel<string>
    {
        public FormAutoFillUserListFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker, IFormFieldTemplate formFieldTemplate,
            IFormFieldAutoFillBehavior formFieldAutoFieldBehavior, bool isEditable)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, formFieldAutoFieldBehavior,
                isEditable)
        {
        }
    }
}
