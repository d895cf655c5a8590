/*
 * A read-only string field whose value is set once through the constructor. Because the base
 * type's copy method always yields false and only a non-copiable behavior is accepted, the editor
 * can show this field but never counts it as copied on save.
 */
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillCreatedByUserFieldViewModel : BaseIssueAutoFillReadOnlyFieldViewModel<string>
    {
        public IssueAutoFillCreatedByUserFieldViewModel(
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
