/*
 * An editable auto-fill field holding its Value as a string, with no conversion done here. It
 * inherits notifying Value and delegated copying from the generic base, so save succeeds only if
 * the behavior is copiable and reports success.
 */
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillDateTimeFieldViewModel : BaseIssueAutoFillFieldViewModel<string>
    {
        public IssueAutoFillDateTimeFieldViewModel(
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
