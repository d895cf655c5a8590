/*
 * Editable string field that also reports whether it is multi-line. The flag is read from the text
 * field metadata on its template.
 */
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public class FormAutoFillListFieldViewModel : BaseFormAutoFillFieldViewModel<string>, IMultiLineTextField
    {
        public FormAutoFillListFieldViewModel
            (
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IFormFieldTemplate formFieldTemplate,
                IFormFieldAutoFillBehavior formFieldAutoFieldBehavior,
                bool isEditable
            )
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, formFieldAutoFieldBehavior, isEditable)
        {
        }

        /// <summary>
        /// False when the metadata is missing or is not ITextFieldTemplateMetaData. Otherwise the
        /// MultiLine flag is read again on every access.
        /// </summary>
        public bool IsMultiLine => (FormFieldTemplate.MetaData as ITextFieldTemplateMetaData)?.MultiLine ?? false;
    }
}
