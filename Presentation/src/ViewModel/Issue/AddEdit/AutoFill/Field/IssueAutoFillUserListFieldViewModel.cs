/*
 * View model for an editable auto-fill user list field whose selection is a string. It adds no
 * members and passes its construction arguments straight to the auto-fill base.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.User;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    /// <summary>
    /// The selected user is held as a single string rather than as a user object.
    /// </summary>
    public class IssueAutoFillUserListFieldViewModel : BaseIssueAutoFillFieldViewModel<string>
    {
        /// <summary>
        /// Forwards all arguments unchanged.
        /// </summary>
        public IssueAutoFillUserListFieldViewModel
        (
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueFieldTemplate issueFieldTemplate,
            IIssueFieldAutoFillBehavior issueFieldAutoFieldBehavior,
            bool isEditable
        )
            : base(
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker,
                issueFieldTemplate,
                issueFieldAutoFieldBehavior,
                isEditable
            )
        {
        }
    }
}
