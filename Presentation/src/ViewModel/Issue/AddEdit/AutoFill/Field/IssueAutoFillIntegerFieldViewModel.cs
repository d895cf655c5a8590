/*
 * An editable field that stores its Value as a string, with no integer parsing in this type. The
 * generic base supplies change notification and copies on save only through a copiable behavior,
 * returning false for any other behavior.
 */
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillIntegerFieldViewModel : BaseIssueAutoFillFieldViewModel<string>
    {
        public IssueAutoFillIntegerFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueFieldTemplate issueFieldTemplate,
            IIssueFieldAutoFillBehavior issueFieldAutoFieldBehavior,
            bool isEditable
        )
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueFieldTemplate, issueFieldAutoFieldBehavior, isEditable)
        {
        }

    }
}
