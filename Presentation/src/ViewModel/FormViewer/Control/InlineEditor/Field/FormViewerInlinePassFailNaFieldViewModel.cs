/*
 * Shows a pass/fail/N/A field as one value that the user moves forward one step per command run,
 * and saves each step through the base class's set or clear calls. The command writes the next
 * value into a private reactive container and raises a change flag. An activation pipeline watches
 * both, starts one save for each raised flag, and lowers the flag when that save ends or fails.
 * The displayed Value is assigned only from the field's latest history, so it changes once the
 * history does, not when the command runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Concurrency;
using System.Reactive.Threading.Tasks;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Business.Contract.Model.Form.Field;
using Common.Extension;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Extension;
using Presentation.Extension.Entity.Common;
using Presentation.ViewModel.Common;
using ReactiveUI;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public class FormViewerInlinePassFailNaFieldViewModel : BaseFormViewerInlineFieldViewModel<PassFailNa>
    {
        /// <summary>
        /// Keeps the pending value apart from the displayed Value; ValueHasChanged stays true while
        /// a save for that pending value is still owed.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public PassFailNa? PassFailNa { get; set; }
            [Reactive] public bool ValueHasChanged { get; set; }
        }

        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        private readonly ReactiveCommand<Unit, Unit> _changeStateCommand;

        /// <summary>
        /// Written only by the history binding in WhenActivated, never by the command.
        /// </summary>
        [Reactive] public PassFailNa Value { get; private set; }

        public ReactiveCommand<Unit, Unit> ChangeStateCommand => _changeStateCommand;

        public FormViewerInlinePassFailNaFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields,
            IObserver<IComputationTrigger> computationTrigger)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver, formFieldTemplate, allInlineFields, computationTrigger)
        {
            _propertyIsolationContainer = new PropertyIsolationContainer();

            // The command can run only while IsEditable is true.
            _changeStateCommand = ReactiveCommand
                .Create(()  =>
                    {
                        // The next step is derived from Value, the last value read from history,
                        // not from the pending container value, so two runs before the history
                        // updates both pick the same step. PassFailNa is set before the flag: with
                        // the flag down, the value change alone is filtered out and only the flag
                        // rising starts a save; with the flag already up, the value change starts
                        // the save and setting true again raises no second change.
                        _propertyIsolationContainer.PassFailNa  = Value.GetNextValue();
                        _propertyIsolationContainer.ValueHasChanged = true;
                    },
                    this.WhenAnyValue(x => x.IsEditable));
        }

        protected override string GetFieldValueAsString()
        {
            // Returns the enum member name of Value, for example None when the latest history held
            // no pass/fail data.
            return Value.ToString();
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            Observable.CombineLatest(
                    this.WhenAnyValue(x => x._propertyIsolationContainer.PassFailNa),
                    this.WhenAnyValue(x => x._propertyIsolationContainer.ValueHasChanged),
                    (value, valueChanged) => new { Value = value, ValueChanged = valueChanged })
                .Where(x => x.ValueChanged)
                .Select(x => {
                    // A null pending value or None clears the stored field instead of saving None,
                    // so a step that lands on None empties the field.
                    if (x.Value != null && x.Value != PassFailNa.None)
                    {
                        return SetFieldValueAsync(x.Value.Value).ToObservable();
                    }
                    return ClearFieldValueAsync().ToObservable();
                })
                .Select(o => o.Materialize())
                .Switch()
                .Subscribe(_ => {
                    // Materialize turns a failed save into an ordinary notification, so an error
                    // arrives here instead of ending the subscription. Switch drops the
                    // notifications of an earlier save once a newer change starts one. Each
                    // notification from the current save lowers the flag, and the Where filter
                    // then ignores the resulting emission.
                    _propertyIsolationContainer.ValueHasChanged = false;
                })
                .DisposeWith(disposables);


            // Null history is skipped, so the last value stays shown; a history of any other type
            // than pass/fail is shown as None.
            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Where(lh => lh != null)
                .Select(lh => {
                    var passFailNaHistory = lh as IPassFailNaFormFieldHistory;
                    return passFailNaHistory == null ? PassFailNa.None : passFailNaHistory.Value.ToPresentationEnumType();
                })
                .BindTo(this, t => t.Value, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
