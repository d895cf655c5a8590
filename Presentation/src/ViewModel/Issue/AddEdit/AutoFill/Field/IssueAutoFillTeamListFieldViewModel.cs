/*
 * View model for an editable auto-fill team list field whose selection is a string. It takes no
 * starting value and relies entirely on the auto-fill base through its constructor.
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
    /// The value is a single string, so any team choice is held as text rather than as a team
    /// object.
    /// </summary>
    public class IssueAutoFillTeamListFieldViewModel : BaseIssueAutoFillFieldViewModel<string>
    {
        /// <summary>
        /// Forwards all arguments to the base unchanged.
        /// </summary>
        public IssueAutoFillTeamListFieldViewModel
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
