/*
 * View model for an editable auto-fill field whose value is a PassFailNa. It has no members of its
 * own, so all behaviour comes from the base with that type argument.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using Business.Contract.Model.Issue.Field;
using Presentation.ViewModel.Common;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    /// <summary>
    /// The generic argument is what sets the value type the base exposes for this field.
    /// </summary>
    public class IssueAutoFillPassFailNaFieldViewModel : BaseIssueAutoFillFieldViewModel<PassFailNa>
    {
        /// <summary>
        /// Passes the template, behavior and editable flag straight through, and takes no starting
        /// value, unlike the read-only variants.
        /// </summary>
        public IssueAutoFillPassFailNaFieldViewModel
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
