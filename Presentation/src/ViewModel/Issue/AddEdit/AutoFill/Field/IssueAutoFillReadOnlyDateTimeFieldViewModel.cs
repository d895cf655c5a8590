/*
 * Read-only auto-fill field for a combined date and time, held as a string. Its constructor passes
 * a fixed value and a not-copiable behavior to the read-only base and adds nothing else.
 */
using Common.Contract.Logger;
using Common.Helper;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using Business.Contract.Model.Issue.Field;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillReadOnlyDateTimeFieldViewModel : BaseIssueAutoFillReadOnlyFieldViewModel<string>
    {
        /// <summary>
        /// The string value is forwarded untouched, and this class does no date handling of its
        /// own.
        /// </summary>
        public IssueAutoFillReadOnlyDateTimeFieldViewModel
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
