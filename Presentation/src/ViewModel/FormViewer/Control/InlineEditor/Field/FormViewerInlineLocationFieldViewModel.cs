/*
 * Displays a location field as read-only text. IsEditable is always false, and the base
 * constructor gets no computation trigger or picker provider. Location is filled only by binding
 * the raw value of each non-null LatestFieldHistory on the main-thread scheduler.
 * GetFieldValueAsString returns it as it stands, which is null before the first entry.
 */
namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;

using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using global::Common.Contract.Logger;
using global::Common.Reactive.Contract.Provider;
using global::Common.Reactive.Extensions;
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Form.Field;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

public class FormViewerInlineLocationFieldViewModel : BaseFormViewerInlineFieldViewModel
{
    /// <summary>
    /// geo:latitude,longitude
    /// </summary>
    [Reactive]
    public string Location { get; set; }

    public FormViewerInlineLocationFieldViewModel(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        IEventTracker eventTracker,
        IErrorTracker errorTracker,
        IFormContext formContext,
        IFormFieldValueSetterResolver formFieldValueSetterResolver,
        IFormFieldTemplate formFieldTemplate,
        IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields)
        : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver, formFieldTemplate, allInlineFields)
    {
    }

    /// <summary>
    /// Always false, whatever the template or form state, so no inline edit path can be enabled for
    /// this field.
    /// </summary>
    public override bool IsEditable => false;

    protected override string? GetFieldValueAsString() => this.Location;

    protected override void WhenActivated(CompositeDisposable disposables)
    {
        // Base subscriptions are registered first in the shared disposables, and all of them end
        // together on deactivation.
        base.WhenActivated(disposables);

        // The raw string is copied without parsing or checking its format. A null entry is
        // filtered out and does not clear Location.
        this
            .WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
            .Where(lh => lh is not null)
            .Select(lh => lh!.RawValue)
            .BindTo(this, t => t.Location, this.SchedulerProvider.MainThreadScheduler)
            .DisposeWith(disposables);
    }
}
