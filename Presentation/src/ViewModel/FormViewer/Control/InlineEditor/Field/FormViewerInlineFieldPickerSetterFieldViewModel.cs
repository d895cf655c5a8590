/*
 * Base for inline form fields whose value is chosen through a picker instead of typed. Its single
 * command asks the provider for a picker that matches the field template. It passes this field and
 * wrappers of every inline field to that picker. When the picker reports that it set a value, the
 * command pushes a value-change trigger for this field into the shared computation observer.
 * Derived views bind to PickAndSetValueCommand, and the command's availability follows IsEditable
 * unless a subclass overrides IgnoreNonEditableFieldInteraction.
 */
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.ViewModel.FormViewer.Control.FieldPickerSetter;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public abstract class FormViewerInlineFieldPickerSetterFieldViewModel : BaseFormViewerInlineFieldViewModel
    {
        private readonly IObserver<IComputationTrigger> _computationTrigger;
        private readonly IFieldPickerSetterProvider _fieldPickerSetterProvider;
        private readonly ReactiveCommand<Unit, Unit> _pickAndSetValueCommand;

        protected FormViewerInlineFieldPickerSetterFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker, IFormContext formContext, IFormFieldValueSetterResolver formFieldValueSetterResolver, IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields, IObserver<IComputationTrigger> computationTrigger,
            IFieldPickerSetterProvider fieldPickerSetterProvider) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext,
                formFieldValueSetterResolver, formFieldTemplate, allInlineFields)
        {
            _computationTrigger = computationTrigger.AssertNotNull(nameof(computationTrigger));
            _fieldPickerSetterProvider = fieldPickerSetterProvider.AssertNotNull(nameof(fieldPickerSetterProvider));
            // The command is built once in the constructor, and exceptions raised while picking
            // are passed to HandleException on this view model.
            _pickAndSetValueCommand = ReactiveCommand.CreateFromTask(
                async () =>
                {
                    // The picker is disposed when the task ends, whether or not a value was set.
                    using var fieldPickerSetter = _fieldPickerSetterProvider.GetFieldPickerSetter(FormFieldTemplate);
                    if (await fieldPickerSetter.PickAndSetAsync(ToFormFieldWrapper(), AllInlineFields.Select(x => x.ToFormFieldWrapper())))
                    {
                        // Only a true result raises the trigger, so a pick that sets nothing
                        // causes no recomputation.
                        _computationTrigger.OnNext(FieldValueChangeComputationTrigger.Create(new[] { ToFormFieldWrapper() }));
                    }
                },
                this.WhenAnyValue(x => x.IsEditable)
                    .Select(isEditable => isEditable || !IgnoreNonEditableFieldInteraction))
                .HandleException(this);
        }

        protected ReactiveCommand<Unit, Unit> PickAndSetValueCommand => _pickAndSetValueCommand;

        /// <summary>
        /// With the default true, the command is disabled while the field is not editable. An
        /// override returning false keeps it enabled regardless of IsEditable.
        /// </summary>
        protected virtual bool IgnoreNonEditableFieldInteraction => true;
    }
}
