/*
 * Displays a list-type inline field whose value is chosen through the inherited picker-and-setter
 * command. The constructor reads IsMultiLine from the template's list metadata. WhenActivated
 * keeps Value equal to the latest history entry's raw value. From Value and the metadata's parent
 * field property it also derives a hint, RequiredParentFieldLabel, which is shown only while the
 * field is empty and has a parent.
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
using Presentation.Resources.i18n;
using Presentation.ViewModel.FormViewer.Control.FieldPickerSetter;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Context;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

public class FormViewerInlineListFieldViewModel : FormViewerInlineFieldPickerSetterFieldViewModel, IMultiLineTextField
{
    [Reactive]
    public string Value { get; private set; }

    [Reactive]
    public string RequiredParentFieldLabel { get; private set; }

    public bool IsMultiLine { get; }

    public FormViewerInlineListFieldViewModel(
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
        // Expects the template metadata to be IListFieldTemplateMetaData. Any other type makes the
        // as-cast null, and reading MultiLine then throws. The value is fixed for the life of the
        // instance.
        this.IsMultiLine = (this.FormFieldTemplate.MetaData as IListFieldTemplateMetaData)!.MultiLine;
    }


    /// <summary>
    /// Returns the same command instance as PickAndSetValueCommand.
    /// </summary>
    public ReactiveCommand<Unit, Unit> ChangeValueCommand => this.PickAndSetValueCommand;

    protected override string GetFieldValueAsString() => Value;

    protected override void WhenActivated(CompositeDisposable disposables)
    {
        base.WhenActivated(disposables);

        // Re-evaluated whenever the metadata or Value changes. The metadata is cast with a
        // null-tolerant as, so metadata of another type simply yields no parent property here.
        this
            .WhenAnyValue(
                x => x.FormFieldTemplate.MetaData,
                x => x.Value,
                (m, v) => new { ParentFieldProperty = (m as IListFieldTemplateMetaData)?.ParentFormFieldTemplate?.Property, Value = v })
            .Select(x =>
            {
                // Gives null when a value is present or no parent property exists. For example, an
                // empty Value with parent property "Country" reaches string.Format with "Country".
                // Any non-empty Value hides the hint.
                if (!string.IsNullOrEmpty(x.Value) || string.IsNullOrEmpty(x.ParentFieldProperty))
                {
                    return null;
                }

                return string.Format(Strings.FieldEditListFieldRequiredParentPropertyLabel, x.ParentFieldProperty);
            })
            .BindTo(this, t => t.RequiredParentFieldLabel, this.SchedulerProvider.MainThreadScheduler)
            .DisposeWith(disposables);

        // Null history entries are skipped, so Value keeps its last raw value until a new entry
        // arrives.
        this
            .WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
            .Where(lh => lh is not null)
            .Select(lh => lh!.RawValue)
            .BindTo(this, t => t.Value, this.SchedulerProvider.MainThreadScheduler)
            .DisposeWith(disposables);
    }
}
