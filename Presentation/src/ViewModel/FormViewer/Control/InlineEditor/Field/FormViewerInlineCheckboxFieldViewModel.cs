/*
 * Turns a checkbox toggle into saving or clearing the field value, and keeps IsChecked in step
 * with the stored history. ChangeStateCommand, enabled only while IsEditable is true, writes the
 * requested state into a private container and flags it as changed. The activation pipeline reacts
 * only to flagged changes: it saves the first field box's value attribute when checked, clears
 * otherwise, and resets the flag once the save ends. Separately, each non-null history is compared
 * with that same attribute, and the result is bound to IsChecked on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public class FormViewerInlineCheckboxFieldViewModel : BaseFormViewerInlineFieldViewModel<string>
    {
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly ReactiveCommand<Unit, Unit> _changeStateCommand;

        public FormViewerInlineCheckboxFieldViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields,
            IObserver<IComputationTrigger> computationTrigger) : base(logger,
            schedulerProvider,
            eventTracker,
            errorTracker,
            formContext,
            formFieldValueSetterResolver,
            formFieldTemplate,
            allInlineFields,
            computationTrigger)
        {
            _propertyIsolationContainer = new PropertyIsolationContainer();
            _changeStateCommand = ReactiveCommand.Create(() =>
            {
                // Flips the displayed IsChecked rather than the container's own value, so each
                // press inverts what the user sees.
                _propertyIsolationContainer.IsChecked = !IsChecked;
                _propertyIsolationContainer.ValueHasChanged = true;
            }, this.WhenAnyValue(x => x.IsEditable));
        }

        [Reactive]
        public bool IsChecked { get; private set; }

        public ReactiveCommand<Unit, Unit> ChangeStateCommand => _changeStateCommand;

        protected override string GetFieldValueAsString()
        {
            // bool.ToString yields "True" or "False", not the field box value that is actually
            // stored.
            return IsChecked.ToString();
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The requested state and the changed flag are observed together; setting IsChecked
            // first emits with the old flag, and only the flag becoming true passes the filter
            // below.
            this.WhenAnyValue(x => x._propertyIsolationContainer.IsChecked, x => x._propertyIsolationContainer.ValueHasChanged,
                    (value, valueChanged) => new { Value = value, ValueChanged = valueChanged })
                .Where(x => x.ValueChanged)
                .Select(x =>
                {
                    // A null state counts as unchecked and leads to a clear.
                    if (x.Value.HasValue && x.Value.Value)
                    {
                        // The first field box's value attribute is what a checked box stores.
                        var formFieldTemplateFieldBox = FormFieldTemplate.FieldBoxes.FirstOrDefault();

                        return SetFieldValueAsync(formFieldTemplateFieldBox.Attributes.Value.Value).ToObservable();
                    }

                    return ClearFieldValueAsync().ToObservable();
                })
                .Select(o => o.Materialize())
                .Switch()
                .Subscribe(_ =>
                {
                    // Materialize turns an error into an ordinary notification, so a failed save
                    // also reaches here and resets the flag without ending the pipeline. Switch
                    // ignores an older save's outcome once a newer toggle starts.
                    _propertyIsolationContainer.ValueHasChanged = false;
                })
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Where(lh => lh != null)
                .Select(lh =>
                {
                    var rawValue = lh.RawValue;
                    var formFieldTemplateFieldBox = FormFieldTemplate.FieldBoxes.FirstOrDefault();
                    // Checked only when the raw value equals that attribute exactly, using ordinal
                    // string comparison; any other raw value shows unchecked.
                    return rawValue == formFieldTemplateFieldBox.Attributes.Value.Value;
                })
                .BindTo(this, t => t.IsChecked, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            /// <summary>
            /// Null until the first toggle; only the command writes it.
            /// </summary>
            [Reactive]
            public bool? IsChecked { get; set; }

            /// <summary>
            /// Raised by the command and lowered after each save attempt, so toggling back to an
            /// earlier state still triggers a save.
            /// </summary>
            [Reactive]
            public bool ValueHasChanged { get; set; }
        }
    }
}
