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
  /// <summary>
  /// Read-only time field showing the latest recorded value as its raw string, with no time
  /// formatting applied here.
  /// </summary>
  public class FormViewerInlineReadOnlyTimeFieldViewModel : BaseFormViewerInlineFieldViewModel
  {
    public FormViewerInlineReadOnlyTimeFieldViewModel(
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

    public override bool IsEditable => false;

    [Reactive]
    public string Time { get; private set; }

    protected override string GetFieldValueAsString()
    {
      return this.Time;
    }

    protected override void WhenActivated(CompositeDisposable disposables)
    {
      base.WhenActivated(disposables);
      // A missing history entry maps to null, so the shown time clears rather than keeping a stale
      // value.
      this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
        .Select(fieldHistory => fieldHistory?.RawValue)
        .BindTo(this, t => t.Time, this.SchedulerProvider.MainThreadScheduler)
        .DisposeWith(disposables);
    }
  }
}
