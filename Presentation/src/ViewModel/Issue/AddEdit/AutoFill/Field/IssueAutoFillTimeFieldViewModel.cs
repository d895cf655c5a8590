/*
 * View model for an editable auto-fill time field whose value is a string. It adds no members and
 * passes its template, behavior and editable flag to the auto-fill base.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillTimeFieldViewModel : BaseIssueAutoFillFieldViewModel<string>
    {
        /// <summary>
        /// No time parsing or formatting happens here, so any conversion must happen outside this
        /// class.
        /// </summary>
        public IssueAutoFillTimeFieldViewModel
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
