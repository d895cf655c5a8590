/*
 * Backs an inline signature field that is changed through the inherited pick-and-set command and
 * cleared through its own command. While activated, each non-null latest history is turned into
 * Signature, which holds a ResourceViewModel only for image histories that carry a resource.
 * Clearing is enabled only while the field is editable and Signature is set. It removes the stored
 * image through the resolved value setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Common.Field.History.MetaData;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.ViewModel.FormViewer.Control.FieldPickerSetter;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.ViewModel.Resource;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
  public class FormViewerInlineSignatureFieldViewModel : FormViewerInlineFieldPickerSetterFieldViewModel
  {
    /// <summary>
    /// Builds the view model shown as Signature from the image resource carried by an image field
    /// history.
    /// </summary>
    private readonly Func<Business.Contract.Model.Resource.IResource, ResourceViewModel> _resourceViewModelFactory;

    public FormViewerInlineSignatureFieldViewModel(
      ILogger logger,
      ISchedulerProvider schedulerProvider,
      IEventTracker eventTracker,
      IErrorTracker errorTracker,
      IFormContext formContext,
      IFormFieldValueSetterResolver formFieldValueSetterResolver,
      IFormFieldTemplate formFieldTemplate,
      IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields,
      IObserver<IComputationTrigger> computationTrigger,
      IFieldPickerSetterProvider fieldPickerSetterProvider,
      Func<Business.Contract.Model.Resource.IResource, ResourceViewModel> resourceViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver, formFieldTemplate, allInlineFields, computationTrigger, fieldPickerSetterProvider)
    {
      resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));
      this._resourceViewModelFactory = resourceViewModelFactory;
      // Clearing requires both conditions. For example, an editable field whose Signature is null
      // yields false and disables the command. The observable is built through
      // DeferObservableSubscriptionToFirstActivation, with false and the main-thread scheduler
      // passed in.
      IObservable<bool> canClearField = this.DeferObservableSubscriptionToFirstActivation(() =>
      {
        return this.WhenAnyValue(x => x.IsEditable)
          .CombineLatest(this.WhenAnyValue(x => x.Signature).Select(x => x != null), (isEditable, hasValue) => isEditable && hasValue);
      }, false, this.SchedulerProvider.MainThreadScheduler);
      // Uses the IImageWrapper value setter for this template and passes the form, this field and
      // the wrappers of every inline field, with the input recorded as DataInputType.Unknown.
      // ReactiveCommand runs it only while the latest canClearField value is true.
      this.ClearFieldCommand = ReactiveCommand.CreateFromTask(async () =>
      {
        await this.FormFieldValueSetterResolver
        .GetFormFieldValueSetter<IImageWrapper>(this.FormFieldTemplate)
        .ClearFieldValueAsync(this.Context.Form, this.ToFormFieldWrapper(), this.AllInlineFields.Select(x => x.ToFormFieldWrapper()), new DataInputInfo(DataInputType.Unknown));
      }, canClearField)
        .HandleException(this, true);
    }

    [Reactive]
    public ResourceViewModel Signature { get; set; }

    /// <summary>
    /// Alias of the base PickAndSetValueCommand; both names execute the same command.
    /// </summary>
    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ChangeSignatureCommand => base.PickAndSetValueCommand;

    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ClearFieldCommand { get; }

    protected override string GetFieldValueAsString()
    {
      // A signature has no string form, so this always reports null.
      return null;
    }

    protected override void WhenActivated(CompositeDisposable disposables)
    {
      base.WhenActivated(disposables);
      this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
        .Where(lh => lh != null)
        .Select(lh =>
        {
          if (lh is IImageFormFieldHistory ifh && ifh.Value != null)
          {
            // Each created view model is added to the instance-wide Disposables rather than the
            // activation set, so it outlives deactivation.
            return this._resourceViewModelFactory(ifh.Value)
                .DisposeWith(this.Disposables);
          }
          return default;
        })
        .BindTo(this, t => t.Signature, this.SchedulerProvider.MainThreadScheduler)
        .DisposeWith(disposables);
    }

  }
}
