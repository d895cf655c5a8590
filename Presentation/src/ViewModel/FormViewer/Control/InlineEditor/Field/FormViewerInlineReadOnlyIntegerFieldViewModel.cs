/*
 * Shows an integer form field as read-only text. While activated, it copies the raw string of the
 * isolation container's latest field history into Value, and GetFieldValueAsString returns that
 * string. Nothing is parsed or formatted, so the number appears exactly as stored.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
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
  public class FormViewerInlineReadOnlyIntegerFieldViewModel : BaseFormViewerInlineFieldViewModel
  {
    public FormViewerInlineReadOnlyIntegerFieldViewModel(
      ILogger logger,
      ISchedulerProvider schedulerProvider,
      IEventTracker eventTracker,
      IErrorTracker errorTracker,
      IFormContext formContext,
      IFormFieldValueSetterResolver formFieldValueSetterResolver,
      IFormFieldTemplate formFieldTemplate,
      IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver, formFieldTemplate, allInlineFields)
    {
    }

    /// <summary>
    /// Always false, so this field is never offered for inline editing, whatever the template or
    /// form state.
    /// </summary>
    public override bool IsEditable => false;

    [Reactive]
    public string Value { get; private set; }

    protected override string GetFieldValueAsString()
    {
      return this.Value;
    }

    protected override void WhenActivated(CompositeDisposable disposables)
    {
      base.WhenActivated(disposables);
      // Each latest history maps to its RawValue, or to null when there is no history, so a
      // missing history clears Value; the result is bound onto Value with the main-thread
      // scheduler until the activation disposables are disposed.
      this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
        .Select(fieldHistory => fieldHistory?.RawValue)
        .BindTo(this, t => t.Value, this.SchedulerProvider.MainThreadScheduler)
        .DisposeWith(disposables);
    }
  }
}
