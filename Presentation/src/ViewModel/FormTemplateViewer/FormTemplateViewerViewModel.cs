/*
 * Shows a form template as page and field view-models, rebuilt each time the injected template
 * stream emits. On first activation, each template triggers two service calls, one for its pages
 * and one for its field templates. A shared pages stream feeds both the sorted page list and the
 * field dictionary; the dictionary is built only when that stream is paired with fields from the
 * same template. Results are assigned on the main thread. Field box interactions go through
 * SelectFormFieldTemplateCommand to the interaction handler. Reload requests are rebroadcast
 * through ReloadFormTemplateViewer, and exceptions pushed into RenderingExceptionObserver go to
 * the error handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.FormTemplateViewer.ItemViewModel;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using IFormPageTemplate = Business.Contract.Model.Form.IFormPageTemplate;

namespace Presentation.ViewModel.FormTemplateViewer
{
    public class FormTemplateViewerViewModel : ActivableBaseViewModel
    {
        private readonly IFormService                                                                _formService;
        private readonly IFormFieldService                                                           _formFieldService;
        /// <summary>
        /// Builds one field view-model from a field template and the page template whose Page
        /// equals that field's Page.
        /// </summary>
        private readonly Func<IFormPageTemplate, IFormFieldTemplate, FormTemplateViewerFormFieldTemplateViewModel> _formTemplateViewerFormFieldViewModelFactory;
        /// <summary>
        /// Builds one page view-model per page template; the results are sorted by Page after
        /// creation, so factory order does not matter.
        /// </summary>
        private readonly Func<IFormPageTemplate, FormTemplateViewerFormPageTemplateViewModel> _formTemplateViewerFormPageTemplateViewModelFactory;
        /// <summary>
        /// Each emission replaces the displayed template; fetches still pending for the previous
        /// template are dropped by Switch.
        /// </summary>
        private readonly IObservable<IFormTemplate>                                                  _formTemplateObservable;
        private readonly IFormTemplateViewerErrorHandler                                             _formTemplateViewerErrorHandler;
        private readonly IFormFieldTemplateInteractionHandlerDelegate                                _formFieldTemplateInteractionHandlerDelegate;
        private readonly ReactiveCommand<FormFieldTemplateSelection, Unit>                           _selectFormFieldTemplateCommand;
        private readonly ReactiveCommand<Unit, Unit>                                                 _reloadFormTemplateViewerCommand;
        /// <summary>
        /// Fed by callers through RenderingExceptionObserver and drained by the subscription set up
        /// in the constructor.
        /// </summary>
        private readonly ISubject<Exception>                                                         _renderingExceptionSubject;
        /// <summary>
        /// Only pushed to by the reload command; nothing in this class subscribes to it, so reload
        /// behaviour is up to ReloadFormTemplateViewer's subscribers.
        /// </summary>
        private readonly ISubject<Unit>                                                              _reloadFormTemplateViewerSubject;
        [Reactive] 
        public InformativeMessage? WarningMessage { get; internal set; }
        [Reactive]
        public IReadOnlyCollection<FormTemplateViewerFormPageTemplateViewModel>?                     FormPageTemplates { get; private set; }
        [Reactive]
        public IReadOnlyDictionary<string, FormTemplateViewerFormFieldTemplateViewModel>? FormFieldTemplates { get; private set; }
        public ReactiveCommand<FormFieldTemplateSelection, Unit> SelectFormFieldTemplateCommand => _selectFormFieldTemplateCommand;
        public ReactiveCommand<Unit, Unit> ReloadFormTemplateViewerCommand => _reloadFormTemplateViewerCommand;
        /// <summary>
        /// AsObservable hides the subject, so listeners can subscribe but cannot raise reloads
        /// themselves.
        /// </summary>
        public IObservable<Unit> ReloadFormTemplateViewer => _reloadFormTemplateViewerSubject.AsObservable();
        /// <summary>
        /// AsObserver lets callers push exceptions without being able to subscribe to them.
        /// </summary>
        public IObserver<Exception>             RenderingExceptionObserver          => _renderingExceptionSubject.AsObserver();

        public FormTemplateViewerViewModel(
            ILogger logger, 
            ISchedulerProvider schedulerProvider, 
            Contract.EventTracking.IEventTracker eventTracker, 
            Contract.ErrorTracking.IErrorTracker errorTracker,
            IFormService formService,
            IFormFieldService formFieldService,
            Func<IFormPageTemplate, IFormFieldTemplate, FormTemplateViewerFormFieldTemplateViewModel> formTemplateViewerFormFieldViewModelFactory,
            Func<IFormPageTemplate, FormTemplateViewerFormPageTemplateViewModel> formTemplateViewerFormPageTemplateViewModelFactory,
            IObservable<IFormTemplate> formTemplateObservable,
            IFormTemplateViewerErrorHandler formTemplateViewerErrorHandler,
            IFormFieldTemplateInteractionHandlerDelegate formFieldTemplateInteractionHandlerDelegate
            ) : 
            base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            formFieldService.AssertNotNull(nameof(formFieldService));
            formTemplateViewerFormFieldViewModelFactory.AssertNotNull(nameof(formTemplateViewerFormFieldViewModelFactory));
            formTemplateViewerFormPageTemplateViewModelFactory.AssertNotNull(nameof(formTemplateViewerFormPageTemplateViewModelFactory));
            formTemplateObservable.AssertNotNull(nameof(formTemplateObservable));
            formTemplateViewerErrorHandler.AssertNotNull(nameof(formTemplateViewerErrorHandler));
            formFieldTemplateInteractionHandlerDelegate.AssertNotNull(nameof(formFieldTemplateInteractionHandlerDelegate));
            _formService                           = formService;
            _formFieldService                      = formFieldService;
            _formTemplateViewerFormFieldViewModelFactory = formTemplateViewerFormFieldViewModelFactory;
            _formTemplateViewerFormPageTemplateViewModelFactory = formTemplateViewerFormPageTemplateViewModelFactory;
            _formTemplateObservable                = formTemplateObservable;
            _formTemplateViewerErrorHandler        = formTemplateViewerErrorHandler;
            _formFieldTemplateInteractionHandlerDelegate = formFieldTemplateInteractionHandlerDelegate;

            _reloadFormTemplateViewerSubject       = new Subject<Unit>();
            _renderingExceptionSubject             = new Subject<Exception>();
            _selectFormFieldTemplateCommand = ReactiveCommand.Create<FormFieldTemplateSelection>(
                vm => {
                    // A null selection is ignored: nothing is logged and the handler is not
                    // called.
                    if (vm == null) return;
                    EventTracker.UserEvent($"{vm.InteractionType} interaction with {vm.FieldBox.FieldBox} of {vm.FormFieldTemplateViewModel.FormFieldTemplate}");
                    _formFieldTemplateInteractionHandlerDelegate.HandleAsync(vm.FormFieldTemplateViewModel, vm.FieldBox, vm.InteractionType);
                }
            );
            _reloadFormTemplateViewerCommand = ReactiveCommand.Create(
                () =>
                {
                    EventTracker.UserEvent("Reloading Form template viewer");
                    // The command only logs and signals; subscribers of ReloadFormTemplateViewer
                    // decide what reloading does.
                    _reloadFormTemplateViewerSubject.OnNext(Unit.Default);
                }
            );
            // Each rendering exception is passed to the error handler along with this view-model;
            // the subscription ends when Disposables is disposed.
            this._renderingExceptionSubject
                .Subscribe(    ex => _formTemplateViewerErrorHandler.HandleRenderingException(this, ex))
                .DisposeWith(Disposables);
        }
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();
            // Publish shares one pages fetch per template between the field pipeline and the
            // page-list pipeline, and nothing subscribes to the template stream here until Connect
            // at the end. Switch discards an older template's result once a newer template
            // arrives.
            var formPageTemplates = this._formTemplateObservable
                .Select(
                    ft => this._formService.GetFormPageTemplatesAsync(ft).ToObservable().Select(pages => (Template: ft, Pages: pages))
                ).Switch()
                .Publish();
            // This stream is not published because CombineLatest below is its only subscriber. A
            // pair is kept only when both sides hold the same template instance. For example, if
            // template B's pages arrive while the fields are still A's, that pair is dropped until
            // B's fields arrive. A duplicate field Id, or a field whose Page matches no page
            // template, throws inside the Select and ends the sequence.
            var formFieldTemplates = this._formTemplateObservable
                .Select(
                    ft => this._formFieldService.GetFormFieldTemplatesAsync(ft).ToObservable().Select(fields => (Template: ft, Fields: fields))
                ).Switch();
            // Emits only after both pages and fields have arrived for the same template, then again
            // whenever either side changes for that template.
            formPageTemplates.CombineLatest(formFieldTemplates, (pages, fieldTemplates) => (PageTemplate: pages.Template, FieldTemplate: fieldTemplates.Template, Pages: pages.Pages, FormFieldTemplates: fieldTemplates.Fields))
                .Where(x => ReferenceEquals(x.PageTemplate, x.FieldTemplate))
                .Select(x => new ReadOnlyDictionary<string, FormTemplateViewerFormFieldTemplateViewModel>(
                    x.FormFieldTemplates.ToDictionary(
                        y => y.Id,
                        y => this._formTemplateViewerFormFieldViewModelFactory.Invoke(x.Pages.First(p => p.Page == y.Page), y).DisposeWith(Disposables)
                    )))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.FormFieldTemplates)
                .DisposeWith(Disposables);
            // Page view-models are built from every pages result without waiting for fields, so
            // FormPageTemplates can be set before FormFieldTemplates. Each created item is added
            // to this view-model's Disposables.
            formPageTemplates
                .Select(x => new ReadOnlyCollection<FormTemplateViewerFormPageTemplateViewModel>(x.Pages.Select(
                        y => this._formTemplateViewerFormPageTemplateViewModelFactory.Invoke(y).DisposeWith(Disposables))
                    .OrderBy(p => p.Page).ToList())
                ).ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.FormPageTemplates)
                .DisposeWith(Disposables);
            // Connect comes last so that both subscribers above are attached before the first
            // pages result can be emitted. Disposing the returned handle stops the shared stream.
            formPageTemplates.Connect().DisposeWith(Disposables);
        }
    }

    /// <summary>
    /// Command parameter that records which box of which field template the user interacted with,
    /// and how; its values are fixed at construction.
    /// </summary>
    public class FormFieldTemplateSelection
    {
        public FormTemplateViewerFormFieldTemplateViewModel FormFieldTemplateViewModel { get; }
        public FormTemplateViewerFieldBoxViewModel FieldBox { get; }
        public FormFieldInteractionType InteractionType { get; }

        public FormFieldTemplateSelection(FormTemplateViewerFormFieldTemplateViewModel formFieldTemplateViewModel, FormTemplateViewerFieldBoxViewModel fieldBox, FormFieldInteractionType interactionType)
        {
            FormFieldTemplateViewModel = formFieldTemplateViewModel;
            FieldBox                   = fieldBox;
            InteractionType            = interactionType;
        }
    }
}
