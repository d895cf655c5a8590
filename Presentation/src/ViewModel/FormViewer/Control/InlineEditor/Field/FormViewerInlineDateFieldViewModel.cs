/*
 * Backs an inline date field whose value is chosen through the picker-setter base class. The base
 * supplies the pick-and-set command, exposed here as ChangeDateCommand. On activation, the raw
 * value of the latest field history entry is copied into Date, which is then the string returned
 * as the field's text. Date has a private setter, so outside code cannot assign it directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormViewer.Control.FieldPickerSetter;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public class FormViewerInlineDateFieldViewModel : FormViewerInlineFieldPickerSetterFieldViewModel
    {

        public FormViewerInlineDateFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
            IFormContext formContext, IFormFieldValueSetterResolver formFieldValueSetterResolver, IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields, IObserver<IComputationTrigger> computationTrigger,
            IFieldPickerSetterProvider fieldPickerSetterProvider) :
            base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver, formFieldTemplate, allInlineFields, computationTrigger,
                fieldPickerSetterProvider)
        {
        }

        // ReSharper disable once InconsistentNaming
        [Reactive]
        public string Date { get; private set; }

        /// <summary>
        /// Forwards to the inherited PickAndSetValueCommand under a date-specific name and adds no
        /// behaviour of its own.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ChangeDateCommand => PickAndSetValueCommand;

        protected override string GetFieldValueAsString()
        {
            // Returns null until activation has bound a first non-null history entry.
            return Date;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // Runs the base activation first, so its subscriptions join the same disposables and
            // end together with the binding below.
            base.WhenActivated(disposables);          

            // Null history entries are skipped, so Date keeps its last value rather than being
            // cleared. The binding passes SchedulerProvider.MainThreadScheduler for the assignment
            // and is disposed with the activation.
            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Where(lh => lh != null)
                .Select(lh => lh.RawValue)
                .BindTo(this, t => t.Date, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
