/*
 * Displays a link-type inline form field and keeps its text in step with the field's history. The
 * only state of its own is Value. WhenActivated copies the raw value of each non-null
 * LatestFieldHistory into Value on the main-thread scheduler, and GetFieldValueAsString returns
 * that same Value to the base class.
 */
namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;

using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Form.Field;
using global::Common.Contract.Logger;
using global::Common.Reactive.Contract.Provider;
using global::Common.Reactive.Extensions;
using Presentation.ViewModel.FormViewer.Control.FieldPickerSetter;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Context;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

public class FormViewerInlineLinkFieldViewModel : FormViewerInlineFieldPickerSetterFieldViewModel
{
    [Reactive]
    public string Value { get; internal set; }

    public FormViewerInlineLinkFieldViewModel(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        IEventTracker eventTracker,
        IErrorTracker errorTracker,
        IFormContext formContext,
        IFormFieldValueSetterResolver formFieldValueSetterResolver,
        IFormFieldTemplate formFieldTemplate,
        IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields,
        IObserver<IComputationTrigger> computationTrigger,
        IFieldPickerSetterProvider fieldPickerSetterProvider)
        : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker,
            formContext,
            formFieldValueSetterResolver,
            formFieldTemplate,
            allInlineFields,
            computationTrigger,
            fieldPickerSetterProvider)
    {
    }


    /// <summary>
    /// Exposes the inherited PickAndSetValueCommand under another name. Both names return the same
    /// command instance, so they share its can-execute and is-executing state.
    /// </summary>
    public ReactiveCommand<Unit, Unit> EditCommand => this.PickAndSetValueCommand;

    protected override bool IgnoreNonEditableFieldInteraction => false;

    /// <summary>
    /// Returns null until the first non-null history entry has been bound, because Value starts
    /// unset.
    /// </summary>
    protected override string GetFieldValueAsString() => Value;

    protected override void WhenActivated(CompositeDisposable disposables)
    {
        // The base activation runs first, so its subscriptions join the same disposables before
        // this binding does.
        base.WhenActivated(disposables);

        // A null history entry is filtered out and leaves the previous Value in place rather than
        // clearing it.
        this
            .WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
            .Where(lh => lh is not null)
            .Select(lh => lh!.RawValue)
            .BindTo(this, t => t.Value, this.SchedulerProvider.MainThreadScheduler)
            .DisposeWith(disposables);
    }
}
