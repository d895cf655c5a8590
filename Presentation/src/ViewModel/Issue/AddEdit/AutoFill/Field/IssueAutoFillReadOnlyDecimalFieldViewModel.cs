/*
 * Read-only auto-fill decimal field whose value is carried as a string rather than a number. It
 * only forwards its arguments, including the starting value, to the read-only base.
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
    public class IssueAutoFillReadOnlyDecimalFieldViewModel : BaseIssueAutoFillReadOnlyFieldViewModel<string>
    {
        /// <summary>
        /// Because the value is a string, the number's text stays as supplied, with no conversion
        /// or rounding in this class.
        /// </summary>
        public IssueAutoFillReadOnlyDecimalFieldViewModel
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
