/*
 * An editable auto-fill field whose Value is a string, with no parsing or validation in this type.
 * Change notifications and the copy-on-save logic come from the generic base, which copies only
 * when the supplied behavior is copiable.
 */
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillDateFieldViewModel : BaseIssueAutoFillFieldViewModel<string>
    {
        public IssueAutoFillDateFieldViewModel(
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
