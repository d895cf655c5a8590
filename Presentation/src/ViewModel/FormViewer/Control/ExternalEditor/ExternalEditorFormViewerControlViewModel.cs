/*
 * Backs a form viewer that shows a form's pages and fields and passes user interactions with field
 * boxes and hyperlinks to injected handler delegates. The constructor stores the factories and
 * delegates, builds the two selection commands and defers creating the form view model until it is
 * first read. On first activation it binds the latest form status. It builds the field view models
 * once from field templates matched with field histories, then refreshes them whenever histories,
 * editability or status change. It also binds the page templates sorted by page. Results reach the
 * bound properties on the main thread scheduler, and subscriptions are tied to Disposables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.HyperlinkInteractionHandler;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor
{
  public partial class ExternalEditorFormViewerControlViewModel : BaseFormViewerControlViewModel
  {
      /// <summary>
      /// Holds the form view model, which is created on the first read of FormViewModel rather than
      /// in the constructor.
      /// </summary>
      private readonly Lazy<FormViewerFormViewModel> _lazyFormViewerFormViewModel;
      private readonly IHyperlinkInteractionHandlerDelegate _hyperlinkInteractionHandlerDelegate;
      private readonly ReactiveCommand<FormFieldSelection, Unit> _selectFieldCommand;
      private readonly ReactiveCommand<HyperlinkSelection, Unit> _selectHyperlinkCommand;
      private readonly Func<IFormStatus, FormViewerFormStatusViewModel> _formViewerFormStatusViewModelFactory;
      private readonly Func<IFormContext, IFormFieldTemplate, FormViewerFormFieldViewModel> _formViewerFormFieldViewModelFactory;
      private readonly Func<IFormPageTemplate, FormViewerFormPageTemplateViewModel> _formViewerFormPageTemplateViewModelFactory;
      private readonly IFormFieldInteractionHandlerDelegate _formFieldsInteractionHandlerDelegate;
      private readonly Func<IFormContext, FormViewerFormViewModel> _formViewerFormViewModelFactory;
    public ExternalEditorFormViewerControlViewModel(
      ILogger logger,
      ISchedulerProvider schedulerProvider,
      IEventTracker eventTracker,
      IErrorTracker errorTracker,
      IFormContext formContext,
      IObservable<bool> isEditable,
      IObservable<Unit> reloadControlObservable,
      IFormService formService,
      IFormFieldService formFieldService,
      IObservable<IFormStatusHistory> formStatusHistoryObservable,
      IObserver<IComputationTrigger> computationTriggerObserver,
      IFormFieldInteractionHandlerDelegate formFieldsInteractionHandlerDelegate,
      IHyperlinkInteractionHandlerDelegate hyperlinkInteractionHandlerDelegate,
      Func<IFormContext, FormViewerFormViewModel> formViewerFormViewModelFactory,
      Func<IFormContext, IFormFieldTemplate, FormViewerFormFieldViewModel> formViewerFormFieldViewModelFactory,
      Func<IFormPageTemplate, FormViewerFormPageTemplateViewModel> formViewerFormPageTemplateViewModelFactory,
      Func<IFormStatus, FormViewerFormStatusViewModel> formViewerFormStatusViewModelFactory
    ) :
      base(
        logger,
        schedulerProvider,
        eventTracker,
        errorTracker,
        formContext,
        isEditable,
        reloadControlObservable,
        formService,
        formFieldService,
        formStatusHistoryObservable,
        computationTriggerObserver
      )
    {
      formFieldsInteractionHandlerDelegate.AssertNotNull(nameof(formFieldsInteractionHandlerDelegate));
      hyperlinkInteractionHandlerDelegate.AssertNotNull(nameof(hyperlinkInteractionHandlerDelegate));
      formViewerFormViewModelFactory.AssertNotNull(nameof(formViewerFormViewModelFactory));
      formViewerFormFieldViewModelFactory.AssertNotNull(nameof(formViewerFormFieldViewModelFactory));
      formViewerFormPageTemplateViewModelFactory.AssertNotNull(nameof(formViewerFormPageTemplateViewModelFactory));
      formViewerFormStatusViewModelFactory.AssertNotNull(nameof(formViewerFormStatusViewModelFactory));
      _formFieldsInteractionHandlerDelegate = formFieldsInteractionHandlerDelegate;
      _hyperlinkInteractionHandlerDelegate = hyperlinkInteractionHandlerDelegate;
      _formViewerFormViewModelFactory = formViewerFormViewModelFactory;
      _formViewerFormFieldViewModelFactory = formViewerFormFieldViewModelFactory;
      _formViewerFormPageTemplateViewModelFactory = formViewerFormPageTemplateViewModelFactory;
      _formViewerFormStatusViewModelFactory = formViewerFormStatusViewModelFactory;

      // The factory receives Context when the value is first read, and the resulting instance is
      // added to Disposables so it shares this view model's lifetime.
      _lazyFormViewerFormViewModel = new Lazy<FormViewerFormViewModel>(() => _formViewerFormViewModelFactory(Context).DisposeWith(Disposables));

      // Records the interaction, then lets the field delegate handle it with access to all current
      // FormFields. A computation trigger is pushed only when the handler returns true, and it
      // carries just the selected field's wrapper.
      _selectFieldCommand = ReactiveCommand.CreateFromTask<FormFieldSelection>(async formFieldSelection =>
      {
        EventTracker.UserEvent($"{formFieldSelection.InteractionType} interaction with {formFieldSelection.FieldBox.FieldBox} of {formFieldSelection.FormFieldViewModel.FormFieldTemplate}");

        if (await _formFieldsInteractionHandlerDelegate.HandleAsync(formFieldSelection.FormFieldViewModel, formFieldSelection.FieldBox, FormFields, formFieldSelection.InteractionType))
        {
          ComputationTriggerObserver.OnNext(FieldValueChangeComputationTrigger.Create(new[] { formFieldSelection.FormFieldViewModel.ToFormFieldWrapper() }));
        }
      }).HandleException(this);

      // Unlike field selection, a hyperlink interaction never pushes a computation trigger; the
      // delegate's result is simply awaited.
      _selectHyperlinkCommand = ReactiveCommand.CreateFromTask<HyperlinkSelection>(async hyperlinkSelection =>
      {
        EventTracker.UserEvent($"{hyperlinkSelection.InteractionType} interaction with hyperlink {hyperlinkSelection.Url} from {hyperlinkSelection.FieldBox.FieldBox} of {hyperlinkSelection.FormFieldViewModel.FormFieldTemplate}");

        await _hyperlinkInteractionHandlerDelegate.HandleAsync(hyperlinkSelection.FormFieldViewModel, hyperlinkSelection.FieldBox, hyperlinkSelection.Url, hyperlinkSelection.InteractionType);
      }).HandleException(this);
    }

    /// <summary>
    /// Replaced by a new status view model on each emission of the status history.
    /// </summary>
    [Reactive]
    public FormViewerFormStatusViewModel LatestFormStatus { get; private set; }

    [Reactive]
    public IReadOnlyCollection<FormViewerFormPageTemplateViewModel> FormPageTemplates { get; private set; }

    /// <summary>
    /// Stays null until the first combined emission in OnFirstActivation; after that the same
    /// dictionary instance is kept and only its entries' view models are updated.
    /// </summary>
    [Reactive]
    public IReadOnlyDictionary<string, FormViewerFormFieldViewModel> FormFields { get; private set; }
    
    public FormViewerFormViewModel FormViewModel => _lazyFormViewerFormViewModel.Value;

    [Reactive]
    public IFormViewerCameraInfo CameraInfo { get; set; }

    public ReactiveCommand<FormFieldSelection, Unit> SelectFieldCommand => _selectFieldCommand;
    public ReactiveCommand<HyperlinkSelection, Unit> SelectHyperlinkCommand => _selectHyperlinkCommand;
    /// <summary>
    /// Hides the base member with a public getter that returns the base observer, so views can
    /// report rendering errors.
    /// </summary>
    public new IObserver<Exception> RenderingExceptionObserver => base.RenderingExceptionObserver;
    public IObservable<Unit> ReloadFormViewer => ReloadControlObservable;

    /// <summary>
    /// Yields null rather than an empty sequence while FormFields has not been built yet.
    /// </summary>
    internal override IEnumerable<FormFieldWrapper> FormFieldWrappers => FormFields?.Values.Select(f => f.ToFormFieldWrapper());

    protected override void OnFirstActivation()
    {
      base.OnFirstActivation();

      // Every status emission creates a view model that is added to Disposables, so earlier ones
      // remain held until this view model is disposed.
      FormStatusHistoryObservable
        .Select(h => _formViewerFormStatusViewModelFactory(h.FormStatus).DisposeWith(Disposables))
        .ObserveOn(SchedulerProvider.MainThreadScheduler)
        .BindTo(this, t => t.LatestFormStatus)
        .DisposeWith(Disposables);

      // Holds the page template lookup as an observable; it is bound to FormPageTemplates at the
      // end of this method.
      var formPageTemplatesObservable = FormService
        .GetFormPageTemplatesAsync(Context.Form.FormTemplate)
        .ToObservable();

      // CombineLatest emits nothing until the templates task, the field histories, IsEditable and
      // the status history have each produced a value. After that, a change in any of them re-runs
      // the update below with the latest of all four.
      FormFieldService
        .GetFormFieldTemplatesAsync(Context.Form.FormTemplate)
        .ToObservable()
        .CombineLatest(FormFieldService.ObserveFormFieldLatestHistoryAllTemplates(Context.Form, TimeSpan.FromSeconds(0.25)),
          this.WhenAnyValue(x => x.IsEditable),
          FormStatusHistoryObservable)
        .ObserveOn(SchedulerProvider.MainThreadScheduler)
        .Subscribe(x =>
        {
          var (templates, histories, isEditable, formStatus) = x;
          var formViewerFormFieldViewModels = FormFields;
          // The dictionary is built only on the first emission and keeps only keys present in both
          // histories and templates. For example, templates {A, B} and histories {A, C} yield a
          // dictionary holding just A.
          if (formViewerFormFieldViewModels == null)
          {
            var fieldTemplateDic = templates.ToDictionary(t => t.Id);
            formViewerFormFieldViewModels = new ReadOnlyDictionary<string, FormViewerFormFieldViewModel>(histories
              .Where(kvp => fieldTemplateDic.ContainsKey(kvp.Key))
              .ToDictionary(kvp => kvp.Key, kvp => _formViewerFormFieldViewModelFactory(Context, fieldTemplateDic[kvp.Key])));
          }

          // Runs on every emission; a history whose key has no view model is ignored, which skips
          // histories that had no matching template on the first emission.
          foreach (KeyValuePair<string, IFormFieldHistory> kvp in histories)
          {
            if (formViewerFormFieldViewModels.TryGetValue(kvp.Key, out var formFieldViewModel))
            {
              // Editability and status are applied before the history values for each matched
              // field.
              formFieldViewModel.Update(isEditable, formStatus);
              formFieldViewModel.Update(kvp.Value);
            }
          }

          // FormFields is assigned only after the first round of updates, so views bound to it
          // first see populated view models. Later emissions change those models in place and do
          // not raise a change for FormFields itself.
          if (FormFields == null)
          {
            FormFields = formViewerFormFieldViewModels;
          }
        })
        .DisposeWith(Disposables);

      // Each page template gets a view model that is added to Disposables. They are sorted by Page
      // before being wrapped read-only, so views receive pages in ascending order whatever order
      // the service returned.
      formPageTemplatesObservable
        .Select(x => new ReadOnlyCollection<FormViewerFormPageTemplateViewModel>(x
          .Select(y => _formViewerFormPageTemplateViewModelFactory(y).DisposeWith(Disposables))
          .OrderBy(p => p.Page)
          .ToList()))
        .ObserveOn(SchedulerProvider.MainThreadScheduler)
        .BindTo(this, t => t.FormPageTemplates)
        .DisposeWith(Disposables);
    }
  }
}
