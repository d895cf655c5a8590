/*
 * Read-only auto-fill integer field whose value is carried as a string. It forwards its template,
 * not-copiable behavior, editable flag and starting value to the read-only base and adds nothing
 * else.
 */
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using Business.Contract.Model.Issue.Field;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillReadOnlyIntegerFieldViewModel : BaseIssueAutoFillReadOnlyFieldViewModel<string>
    {
        /// <summary>
        /// Since the value is text, this class does no parsing or range checks, and the value
        /// reaches the base exactly as given.
        /// </summary>
        public IssueAutoFillReadOnlyIntegerFieldViewModel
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
