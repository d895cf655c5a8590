/*
 * A bool-valued auto-fill field that adds nothing to the generic editable base. Its Value
 * therefore raises change notifications, and whether save copies it depends entirely on the
 * behavior passed in: it succeeds only when that behavior implements the copiable interface and
 * reports success.
 */
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillCheckboxFieldViewModel : BaseIssueAutoFillFieldViewModel<bool>
    {
        public IssueAutoFillCheckboxFieldViewModel(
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
