/*
 * View model for an editable auto-fill list field whose value is a string. It adds only the
 * multi-line check for text layout and hands everything else to the shared auto-fill base.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using Business.Contract.Model.Issue.Field;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillListFieldViewModel : BaseIssueAutoFillFieldViewModel<string>, IMultiLineTextField
    {
        /// <summary>
        /// Forwards every argument to the base unchanged and in the same order, and does no work of
        /// its own.
        /// </summary>
        public IssueAutoFillListFieldViewModel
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

        /// <summary>
        /// If the metadata is null or is not text metadata, the `as` cast yields null and `??
        /// false` makes the field single-line, so non-text metadata never throws here.
        /// </summary>
        public bool IsMultiLine => (IssueFieldTemplate.MetaData as ITextFieldTemplateMetaData)?.MultiLine ?? false;
    }
}
