/*
 * Inline form-viewer field for a time value that shows the latest stored raw value as the Time
 * string and edits it through the base class's picker command. While the view model is active,
 * each non-null latest field history in the isolation container sends its RawValue to Time on the
 * main-thread scheduler. Null histories are filtered out, so Time keeps its last value instead of
 * being cleared. GetFieldValueAsString hands Time back to the base class.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormViewer.Control.FieldPickerSetter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public class FormViewerInlineTimeFieldViewModel : FormViewerInlineFieldPickerSetterFieldViewModel
    {
        [Reactive] public string Time { get; private set; }

        public FormViewerInlineTimeFieldViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields,
            IObserver<IComputationTrigger> computationTrigger,
            IFieldPickerSetterProvider fieldPickerSetterProvider)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver,
                formFieldTemplate, allInlineFields, computationTrigger, fieldPickerSetterProvider)
        {
        }

        /// <summary>
        /// ChangeTimeCommand is the same instance as the inherited PickAndSetValueCommand, exposed
        /// under a time-specific name for binding.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ChangeTimeCommand => PickAndSetValueCommand;

        /// <summary>
        /// Time stays null until the first non-null history has been bound.
        /// </summary>
        protected override string GetFieldValueAsString()
        {
            return Time;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The subscription belongs to this activation's disposables, so it ends on
            // deactivation and is created again on the next activation.
            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Where(lh => lh != null)
                .Select(lh => lh!.RawValue)
                .BindTo(this, t => t.Time, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
