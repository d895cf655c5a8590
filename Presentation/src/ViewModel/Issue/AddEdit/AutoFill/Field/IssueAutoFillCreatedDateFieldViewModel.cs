/*
 * A read-only field that carries a string supplied at construction and never changes it. With a
 * non-copiable behavior required and the inherited copy attempt always returning false, it appears
 * in the editor for display but never reaches the save result.
 */
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillCreatedDateFieldViewModel : BaseIssueAutoFillReadOnlyFieldViewModel<string>
    {
        public IssueAutoFillCreatedDateFieldViewModel(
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
