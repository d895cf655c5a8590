/*
 * Read-only string field that adds a multi-line flag. The flag is drawn from the read-only text
 * metadata on its template.
 */
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public class FormAutoFillReadOnlyTextFieldViewModel : BaseFormAutoFillReadOnlyFieldViewModel<string>, IMultiLineTextField
    {
        public FormAutoFillReadOnlyTextFieldViewModel
            (
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IFormFieldTemplate formFieldTemplate,
                INotCopiableFormFieldAutoFillBehavior autoFillBehavior,
                bool isEditable,
                string value
            )
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, autoFillBehavior, isEditable, value)
        {
        }

        /// <summary>
        /// Reads IReadOnlyTextFieldTemplateMetaData, not the editable text metadata used by the
        /// list field. Any other metadata, or none, gives false.
        /// </summary>
        public bool IsMultiLine => (FormFieldTemplate.MetaData as IReadOnlyTextFieldTemplateMetaData)?.MultiLine ?? false;
    }
}
