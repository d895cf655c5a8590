/*
 * Editable auto-fill text field with a string value. It hands its arguments to the auto-fill base
 * and adds one property that reads the multi-line setting from the template metadata.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using Business.Contract.Model.Issue.Field;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillTextFieldViewModel : BaseIssueAutoFillFieldViewModel<string>, IMultiLineTextField
    {
        /// <summary>
        /// Takes no starting value, and forwards everything as given.
        /// </summary>
        public IssueAutoFillTextFieldViewModel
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
        /// With metadata that is null or not ITextFieldTemplateMetaData, the cast gives null and
        /// the result is false, so the field falls back to a single line.
        /// </summary>
        public bool IsMultiLine => (IssueFieldTemplate.MetaData as ITextFieldTemplateMetaData)?.MultiLine ?? false;
    }
}
