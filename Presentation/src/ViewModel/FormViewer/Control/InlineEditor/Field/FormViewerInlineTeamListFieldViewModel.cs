/*
 * Backs an inline team-list field. The team is chosen through the inherited pick-and-set command,
 * exposed here as ChangeTeamCommand. While activated, the raw value of the latest field history is
 * mirrored into Team, which GetFieldValueAsString returns. Editability is not overridden, so the
 * base class decides it.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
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
  public class FormViewerInlineTeamListFieldViewModel : FormViewerInlineFieldPickerSetterFieldViewModel
  {
    public FormViewerInlineTeamListFieldViewModel(
      ILogger logger,
      ISchedulerProvider schedulerProvider,
      IEventTracker eventTracker,
      IErrorTracker errorTracker,
      IFormContext formContext,
      IFormFieldValueSetterResolver formFieldValueSetterResolver,
      IFormFieldTemplate formFieldTemplate,
      IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields,
      IObserver<IComputationTrigger> computationTrigger,
      IFieldPickerSetterProvider fieldPickerSetterProvider) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver, formFieldTemplate, allInlineFields, computationTrigger, fieldPickerSetterProvider)
    {
    }

    [Reactive]
    public string Team { get; private set; }

    /// <summary>
    /// Alias of the base PickAndSetValueCommand; executing either name runs the same command.
    /// </summary>
    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ChangeTeamCommand => base.PickAndSetValueCommand;

    protected override string GetFieldValueAsString()
    {
      return this.Team;
    }

    protected override void WhenActivated(CompositeDisposable disposables)
    {
      base.WhenActivated(disposables);
      this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
        .Where(lh => lh != null)
        .Select(lh =>
        {
          return lh.RawValue;
        })
        .BindTo(this, t => t.Team, this.SchedulerProvider.MainThreadScheduler)
        .DisposeWith(disposables);
    }
  }
}
