/*
 * Backs an inline date-and-time field whose value is picked and written through the picker-setter
 * base class. The inherited pick-and-set command is exposed as ChangeDateTimeCommand. During
 * activation, the raw value of the newest field history entry flows into DateTime, and
 * GetFieldValueAsString returns that same string. Only code inside the class can set DateTime,
 * since its setter is private.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.ViewModel.FormViewer.Control.FieldPickerSetter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public class FormViewerInlineDateTimeFieldViewModel : FormViewerInlineFieldPickerSetterFieldViewModel
    {
        public FormViewerInlineDateTimeFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
            IFormContext formContext, IFormFieldValueSetterResolver formFieldValueSetterResolver, IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields, IObserver<IComputationTrigger> computationTrigger,
            IFieldPickerSetterProvider fieldPickerSetterProvider) :
            base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver, formFieldTemplate, allInlineFields, computationTrigger,
                fieldPickerSetterProvider)
        {
        }

        // ReSharper disable once InconsistentNaming
        [Reactive]
        public string DateTime { get; private set; }

        /// <summary>
        /// Forwards to the inherited PickAndSetValueCommand under a date-time name and adds no
        /// behaviour of its own.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ChangeDateTimeCommand => PickAndSetValueCommand;

        protected override string GetFieldValueAsString()
        {
            // Null until activation binds a non-null history entry, so the base sees no text
            // before then.
            return DateTime;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // The base activation is registered first and shares these disposables, so both sets
            // of subscriptions end together.
            base.WhenActivated(disposables);

            // Fires on changes to the container or its latest history. Entries that are null are
            // filtered out, leaving DateTime at its previous value, and the binding is disposed
            // with the activation.
            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Where(lh => lh != null)
                .Select(lh => lh.RawValue)
                .BindTo(this, t => t.DateTime, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
