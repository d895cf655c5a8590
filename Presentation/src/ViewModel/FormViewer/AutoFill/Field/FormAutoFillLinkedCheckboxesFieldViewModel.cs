/*
 * Field for a group of linked checkboxes, whose value is a sequence of per-box view models. The
 * field text is the attribute value of the first ticked box, or an empty string when no box is
 * ticked or the sequence is unset.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using ReactiveUI;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public class FormAutoFillLinkedCheckboxesFieldViewModel : BaseFormAutoFillFieldViewModel<IEnumerable<FormAutoFillLinkedCheckboxesFieldViewModel.CheckboxViewModel>>
    {
        public FormAutoFillLinkedCheckboxesFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IFormFieldTemplate formFieldTemplate, IFormFieldAutoFillBehavior formFieldAutoFieldBehavior, bool isEditable) : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, formFieldAutoFieldBehavior, isEditable)
        {
        }

        public override Task<string> GetFieldStringValueAsync()
        {
            // Only the first ticked box counts. For example, if boxes two and three are both
            // ticked, box two's attribute value is returned.
            var checkedCheckbox = Value?.FirstOrDefault(cb => cb.IsChecked);
            if (checkedCheckbox is null)
            {
                return Task.FromResult(string.Empty);
            }

            var formFieldTemplate = checkedCheckbox.FormFieldTemplateFieldBox;

            // This is the same attribute value that the matching CheckboxViewModel shows as its
            // Label.
            return Task.FromResult(formFieldTemplate.Attributes.Value.Value);
        }

        /// <summary>
        /// Per-box state made of the template field box it wraps and a ticked flag. Both are set at
        /// construction and never change, so no change notification is raised.
        /// </summary>
        public class CheckboxViewModel : ReactiveObject
        {
            private readonly FormFieldTemplateFieldBox _formFieldTemplateFieldBox;
            private readonly bool _isChecked;

            public CheckboxViewModel
                (
                    FormFieldTemplateFieldBox formFieldTemplateFieldBox,
                    bool isChecked
                )
            {
                _formFieldTemplateFieldBox = formFieldTemplateFieldBox;
                _isChecked = isChecked;
            }

            public string Label => _formFieldTemplateFieldBox.Attributes.Value.Value;

            public bool IsChecked => _isChecked;

            internal FormFieldTemplateFieldBox FormFieldTemplateFieldBox => _formFieldTemplateFieldBox;
        }
    }
}
