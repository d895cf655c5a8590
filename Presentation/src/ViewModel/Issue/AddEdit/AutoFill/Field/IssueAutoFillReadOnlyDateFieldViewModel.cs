/*
 * Read-only auto-fill date field that holds its value as a string. It takes a starting value and a
 * behavior of the not-copiable kind and forwards both to the read-only base.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using Business.Contract.Model.Issue.Field;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillReadOnlyDateFieldViewModel : BaseIssueAutoFillReadOnlyFieldViewModel<string>
    {
        /// <summary>
        /// The date arrives here already as text. No parsing or formatting happens in this
        /// constructor, so the value reaches the base exactly as given.
        /// </summary>
        public IssueAutoFillReadOnlyDateFieldViewModel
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
