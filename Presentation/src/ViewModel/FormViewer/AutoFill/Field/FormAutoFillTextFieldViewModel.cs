/*
 * String-valued field view model that also implements IMultiLineTextField. Whether it is
 * multi-line depends on the template's metadata.
 */
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public class
        FormAutoFillTextFieldViewModel : BaseFormAutoFillFieldViewModel<string>, IMultiLineTextField
    {
        public FormAutoFillTextFieldViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
            IFormFieldTemplate formFieldTemplate,
            IFormFieldAutoFillBehavior formFieldAutoFieldBehavior, bool isEditable)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, formFieldAutoFieldBehavior,
                isEditable)
        {
        }

        /// <summary>
        /// True only when the metadata is an ITextFieldTemplateMetaData with MultiLine set. Null
        /// metadata, or metadata of any other type, gives false.
        /// </summary>
        public bool IsMultiLine => (FormFieldTemplate.MetaData as ITextFieldTemplateMetaData)?.MultiLine ?? false;
    }
}
