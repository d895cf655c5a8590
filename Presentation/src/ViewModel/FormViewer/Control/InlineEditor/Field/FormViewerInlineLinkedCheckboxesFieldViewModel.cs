/*
 * Displays a group of checkboxes that together hold one string value: the label of the checked
 * box, or nothing. The constructor builds one CheckboxViewModel per template field box and a
 * toggle command. The command only writes into a small reactive container. WhenActivated watches
 * that container and either sets or clears the field value. A second subscription re-derives every
 * IsChecked from LatestFieldHistory, so the boxes change only after the stored value changes, for
 * example after a toggle, undo or redo.
 */
namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using global::Common.Contract.Logger;
using global::Common.Reactive.Contract.Provider;
using global::Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Context;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

public class FormViewerInlineLinkedCheckboxesFieldViewModel : BaseFormViewerInlineFieldViewModel<string>
{
    /// <summary>
    /// Holds the pending toggle as reactive properties so WhenAnyValue can observe it. It is
    /// written by the command and reset by the activation pipeline.
    /// </summary>
    private readonly PropertyIsolationContainer _propertyIsolationContainer;

    private readonly ReactiveCommand<CheckboxViewModel, Unit> _toogleCheckboxCommand;

    /// <summary>
    /// Built once in the constructor and never added to or removed from afterwards. Only each
    /// item's IsChecked changes.
    /// </summary>
    private readonly ReadOnlyObservableCollection<CheckboxViewModel> _linkedCheckboxes;

    public FormViewerInlineLinkedCheckboxesFieldViewModel(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        IEventTracker eventTracker,
        IErrorTracker errorTracker,
        IFormContext formContext,
        IFormFieldValueSetterResolver formFieldValueSetterResolver,
        IFormFieldTemplate formFieldTemplate,
        IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields,
        IObserver<IComputationTrigger> computationTrigger)
        : base(
            logger,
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

        // Boxes are sorted by Sort, then by Y, then by X. Two boxes with the same Sort therefore
        // appear top to bottom and then left to right.
        _linkedCheckboxes = new ReadOnlyObservableCollection<CheckboxViewModel>(
            new ObservableCollection<CheckboxViewModel>(
                this.FormFieldTemplate.FieldBoxes
                    .OrderBy(fb => fb.Sort)
                    .ThenBy(fb => fb.Y)
                    .ThenBy(fb => fb.X)
                    .Select(fb => new CheckboxViewModel(fb))));

        // Can execute only while IsEditable is true. A null argument does nothing.
        _toogleCheckboxCommand = ReactiveCommand.Create<CheckboxViewModel>(vm =>
        {
           if (vm is null)
           {
              return;
           }
           _propertyIsolationContainer.ToggledValue = vm.Label;
           // The flag must go from false to true for WhenAnyValue to emit again. Clicking the same
           // label twice leaves ToggledValue unchanged, so only this flag change lets the second
           // click through.
           _propertyIsolationContainer.ValueHasChanged = true;
        }, this.WhenAnyValue(x => x.IsEditable));
    }

    public ReadOnlyObservableCollection<CheckboxViewModel> LinkedCheckboxes => _linkedCheckboxes;

    public ReactiveCommand<CheckboxViewModel, Unit> ToggleCheckboxCommand => _toogleCheckboxCommand;

    /// <summary>
    /// Always returns an empty string, whatever is checked.
    /// </summary>
    protected override string GetFieldValueAsString() => string.Empty;

    protected override void WhenActivated(CompositeDisposable disposables)
    {
        base.WhenActivated(disposables);

        // When the user changes a value by himself
        this
            .WhenAnyValue(
                x => x._propertyIsolationContainer.ToggledValue,
                x => x._propertyIsolationContainer.ValueHasChanged,
                (value, valueChanged) => new { value, valueChanged })
            .Where(x => x.valueChanged is true)
            .Select(x =>
            {
                var toggleValue = x.value;
                // The choice rests on the current IsChecked state. If box "A" is already checked,
                // toggling "A" clears the value. If "B" is checked instead, toggling "A" sets the
                // value to "A".
                var any = this._linkedCheckboxes.Any(a => a.Label == toggleValue && a.IsChecked);

                // Materialize turns a failed task into a notification instead of ending the whole
                // subscription. Switch drops the result of an earlier task when a newer toggle
                // arrives.
                return any is true ? ClearFieldValueAsync().ToObservable() : SetFieldValueAsync(toggleValue).ToObservable();
            })
            .Select(o => o.Materialize())
            .Switch()
            .Subscribe(_ =>
            {
                // Runs for each materialized notification, whether the task succeeded or failed.
                // The reset emits a false flag, which the Where above ignores.
                _propertyIsolationContainer.ValueHasChanged = false;
            })
            .DisposeWith(disposables);

        // When the field-value changed e.g. undo/redo is used
        this
            .WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
            .Where(lh => lh is not null)
            .ObserveOn(this.SchedulerProvider.MainThreadScheduler)
            .Subscribe(lh =>
            {
                foreach (var a in this._linkedCheckboxes)
                {
                    // An empty or null raw value unchecks every box. For raw value "B" with labels
                    // A, B and C, only B ends up checked. Any boxes that share a label are all
                    // checked together.
                    a.IsChecked = !string.IsNullOrEmpty(lh.RawValue) && a.Label == lh.RawValue;
                }
            })
            .DisposeWith(disposables);
    }

    internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
    {
        [Reactive]
        public string ToggledValue { get; set; }

        [Reactive]
        public bool ValueHasChanged { get; set; }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReactiveUI", "RXUI0011:ReactiveObject implementation does not have Reactive properties. Consider to convert it to an ordinary class", Justification = "We don't need more ReactiveProperties here")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReactiveUI.Fody", "RXUIHLP3:ReactiveObject implementation does not have Reactive properties. Consider to convert it to an ordinary class", Justification = "We don't need more ReactiveProperties here")]
    public class CheckboxViewModel : ReactiveObject
    {
        private readonly FormFieldTemplateFieldBox _formFieldTemplateFieldBox;

        [Reactive]
        public bool IsChecked { get; internal set; }

        public CheckboxViewModel(FormFieldTemplateFieldBox formFieldTemplateFieldBox)
        {
            _formFieldTemplateFieldBox = formFieldTemplateFieldBox;
        }

        /// <summary>
        /// Read from the field box on each access. This label is both the value written on toggle
        /// and the value compared against history.
        /// </summary>
        public string Label => _formFieldTemplateFieldBox.Attributes.Value.Value;


        internal FormFieldTemplateFieldBox FormFieldTemplateFieldBox => _formFieldTemplateFieldBox;
    }
}
