/*
 * Read-only auto-fill text field that also reports whether it spans several lines. The value and a
 * not-copiable behavior go to the read-only base, and the multi-line flag comes from the template
 * metadata.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using Business.Contract.Model.Issue.Field;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public class IssueAutoFillReadOnlyTextFieldViewModel : BaseIssueAutoFillReadOnlyFieldViewModel<string>, IMultiLineTextField
    {
        /// <summary>
        /// Forwards its arguments unchanged.
        /// </summary>
        public IssueAutoFillReadOnlyTextFieldViewModel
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

        /// <summary>
        /// This checks the read-only metadata type rather than the one the editable text field
        /// uses, so editable text metadata here yields false through `as` and `?? false`.
        /// </summary>
        public bool IsMultiLine => 
           (IssueFieldTemplate.MetaData as IReadOnlyTextFieldTemplateMetaData)?.MultiLine ?? false;
    }
}
