/*
 * Shows a read-only text field whose Text comes either from a text preset in the template metadata
 * or from the latest field history. The constructor reads the multi-line flag once, while
 * activation combines metadata and history so Text is recomputed whenever either one changes.
 * GetFieldValueAsString returns the resulting Text.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Preset;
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
  public class FormViewerInlineReadOnlyTextFieldViewModel : BaseFormViewerInlineFieldViewModel, IMultiLineTextField
  {
    public FormViewerInlineReadOnlyTextFieldViewModel(
      ILogger logger,
      ISchedulerProvider schedulerProvider,
      IEventTracker eventTracker,
      IErrorTracker errorTracker,
      IFormContext formContext,
      IFormFieldValueSetterResolver formFieldValueSetterResolver,
      IFormFieldTemplate formFieldTemplate,
      IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver, formFieldTemplate, allInlineFields)
    {
      // Requires the metadata to be IReadOnlyTextFieldTemplateMetaData; with any other type the
      // as-cast yields null and reading MultiLine throws. The flag is captured here only and is
      // not refreshed when the metadata changes later.
      this.IsMultiLine = (formFieldTemplate.MetaData as IReadOnlyTextFieldTemplateMetaData).MultiLine;
    }

    public override bool IsEditable => false;

    [Reactive]
    public string Text { get; private set;  }

    public bool IsMultiLine { get; }

    protected override string GetFieldValueAsString()
    {
      return this.Text;
    }

    protected override void WhenActivated(CompositeDisposable disposables)
    {
      base.WhenActivated(disposables);
      // CombineLatest emits nothing until both sources have produced a value, then emits again on
      // every change of either.
      this.WhenAnyValue(x => x.FormFieldTemplate.MetaData)
        .CombineLatest(this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory))
        .Select(x =>
        {
          (IFormFieldTemplateMetaData metaData, IFormFieldHistory fieldHistory) = x;
          ITextPreset preset = (metaData as IReadOnlyTextFieldTemplateMetaData)?.Preset;

          // Without a preset, the stored history value is shown, or null if there is no history.
          // With a preset the history is ignored: a Text-type preset shows its Value and any other
          // content type shows null, so a non-text preset plus a history of "abc" still gives a
          // null Text.
          if (preset is null)
          {
            return fieldHistory?.RawValue;
          }

          return preset?.ContentType == PresetContentType.Text ? preset?.Value : null;
        })
        .BindTo(this, t => t.Text, this.SchedulerProvider.MainThreadScheduler)
        .DisposeWith(disposables);
    }
  }
}
