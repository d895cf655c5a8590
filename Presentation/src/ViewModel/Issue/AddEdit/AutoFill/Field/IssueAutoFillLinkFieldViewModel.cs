/*
 * A read-only auto-fill field holding a string given at construction. It needs a non-copiable
 * behavior and inherits a copy attempt that always completes with false, so the editor lists it
 * for display but never adds it to the auto-filled edit fields.
 */
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillLinkFieldViewModel : BaseIssueAutoFillReadOnlyFieldViewModel<string>
    {
        public IssueAutoFillLinkFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueFieldTemplate issueFieldTemplate,
            INotCopiableIssueFieldAutoFillBehavior autoFillBehavior,
            bool isEditable,
            string value
        )
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueFieldTemplate, autoFillBehavior, isEditable, value)
        {
        }
    }
}
