/*
 * Read-only auto-fill time field holding its value as a string. Like the other read-only variants,
 * it just forwards a starting value and a not-copiable behavior to the read-only base.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using Business.Contract.Model.Issue.Field;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillReadOnlyTimeFieldViewModel : BaseIssueAutoFillReadOnlyFieldViewModel<string>
    {
        /// <summary>
        /// The time is passed on as text, with no parsing here, so an empty or malformed string
        /// reaches the base as it is.
        /// </summary>
        public IssueAutoFillReadOnlyTimeFieldViewModel
        (
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueFieldTemplate issueFieldTemplate,
            INotCopiableIssueFieldAutoFillBehavior autoFillBehavior,
            bool isEditable,
            string value
        ) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker,
            issueFieldTemplate,
            autoFillBehavior,
            isEditable,
            value
        )
        {
        }
    }
}
