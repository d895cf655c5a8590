/*
 * Lets the user add one new form to a process, choose its template and position among the
 * process's existing forms, then save it or discard it. One source list holds the existing forms,
 * replaced on every update from the form service, together with at most one unsaved new form. The
 * template picker command inserts or replaces that new form at a default index. TryMove can
 * reposition it. Save hands the template and the existing form just before it to the form service.
 * Activation watches the list and opens the picker whenever no new form is present.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Form;
using Business.Contract.Model.Permission.Process;
using Business.Contract.Model.Resource;
using Business.Contract.Service.Form;
using Business.Contract.Service.LinkField;
using Business.Contract.Service.Permission.PermissionContext;
using Business.Contract.Service.Permission.Process;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Helper.Permission;
using Presentation.Extension;
using Presentation.Extension.Entity.Form;
using Presentation.Extension.Entity.Process;
using Presentation.Extension.Helper.Permission;
using Presentation.Implementation.Context;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Form.Summary;
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.Resource;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Process.AddEdit
{
    /// <summary>
    /// A view model for the add form to process view.
    /// </summary>
    public class AddFormToProcessViewModel : ContextualActivableBaseViewModel<IProcessContext>
    {
        /// <summary>
        /// A view model representing a form template option.
        /// </summary>
        public class FormTemplateOption : ReactiveObject, IOptionViewModel
        {
            /// <summary>
            /// The wrapped template; filtering, sorting and the picked result all read it through
            /// Option.
            /// </summary>
            private readonly IFormTemplate _option;

            /// <summary>
            /// Initialize self.
            /// </summary>
            internal FormTemplateOption(IFormTemplate option)
            {
                _option = option;
            }

            /// <inheritdoc />
            public string Id => _option.Id;

            /// <inheritdoc />
            public string? Text => _option.Title;

            /// <summary>
            /// Internal access to the template so the picker filter, sort and selection can use its
            /// Title, Sort and identity.
            /// </summary>
            internal IFormTemplate Option => _option;

            /// <inheritdoc />
            public override string ToString()
            {
                // Delegates to the template so the option prints the same as the wrapped template.
                return Option.ToString();
            }
        }

        private readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly IFormService _formService;
        private readonly IProcessPermissionService _processPermissionService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly Func<IFormContext, ExistingFormSummaryViewModel> _existingFormViewModelFactory;
        private readonly Func<IFormTemplate, NewFormSummaryViewModel> _newFormViewModelFactory;
        /// <summary>
        /// Builds a picker over the filtered template options; the second argument carries the
        /// title and the filter-text subject.
        /// </summary>
        private readonly Func<ReadOnlyObservableCollection<FormTemplateOption>, PickerViewModel.PickerOptions?, PickerViewModel<FormTemplateOption>> _formTemplateOptionPickerViewModelFactory;

        /// <summary>
        /// Single source of truth for the list shown to the user. Edits in this class keep at most
        /// one NewFormSummaryViewModel in it among the ExistingFormSummaryViewModel entries.
        /// </summary>
        private readonly SourceList<IFormSummaryViewModel> _formSourceList;

        /// <summary>
        /// Only created when Forms is first read, so InitForms and its subscriptions do not run
        /// until then.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<IFormSummaryViewModel>> _lazyReadonlyForms;

        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<Unit, Unit> _saveCommand;
        private readonly ReactiveCommand<Unit, Unit> _selectFormTemplateCommand;

        /// <summary>
        /// Initialize self.
        /// </summary>
        public AddFormToProcessViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IProcessContext processContext,
            INavigationService navigationService,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            IFormService formService,
            IProcessPermissionService processPermissionService,
            IPermissionContextHelper permissionContextHelper,
            Func<IFormContext, ExistingFormSummaryViewModel> existingFormViewModelFactory,
            Func<IFormTemplate, NewFormSummaryViewModel> newFormViewModelFactory,
            Func<ReadOnlyObservableCollection<FormTemplateOption>, PickerViewModel.PickerOptions?, PickerViewModel<FormTemplateOption>> formTemplateOptionPickerViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker, processContext)
        {
            _navigationService = navigationService.AssertNotNull(nameof(navigationService));
            _dialogService = dialogService.AssertNotNull(nameof(dialogService));
            _dialogConfigurationFactory = dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            _formService = formService.AssertNotNull(nameof(formService));
            _processPermissionService = processPermissionService.AssertNotNull(nameof(processPermissionService));
            _permissionContextHelper = permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            _existingFormViewModelFactory =
                existingFormViewModelFactory.AssertNotNull(nameof(existingFormViewModelFactory));
            _newFormViewModelFactory = newFormViewModelFactory.AssertNotNull(nameof(newFormViewModelFactory));
            _formTemplateOptionPickerViewModelFactory =
                formTemplateOptionPickerViewModelFactory.AssertNotNull(
                    nameof(formTemplateOptionPickerViewModelFactory));

            _formSourceList = new SourceList<IFormSummaryViewModel>();
            // InitForms is handed over as the factory for the lazy collection; nothing feeds
            // _formSourceList from the form service before Forms is read.
            _lazyReadonlyForms = this.CreateLazyReadOnlyObservableCollection(InitForms);

            // We want to clean this up with the view model if this view model does not live as long a the process is specifically asked to be cleaned
            var permissionContext = _permissionContextHelper.GetCurrentContext().WithProcessContext(Context).DisposeWith(Disposables);
            
            // Asks for confirmation before leaving. Only a click on the button with id "ok" pops
            // the page; a null ButtonClicked or any other id keeps the user here.
            _cancelCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Discard");
                    var alertConfigViewModel = _dialogConfigurationFactory.CreateAreYouSureConfirmationDialog(null, null, "ok", "cancel");
                    var alert = await _dialogService.ShowAsync(alertConfigViewModel);
                    if (alert.ButtonClicked?.Id == "ok")
                    {
                        await _navigationService.PopNavigationStackAsync(false);
                    }
                })
                .HandleException(this);

            // Persists the single new form at the position the user chose. Existing forms are not
            // saved again here.
            _saveCommand = ReactiveCommand
               .CreateFromTask(async () =>
               {
                   // Snapshots the items so the index lookups below all read the same list.
                   var forms = _formSourceList.Items.ToList();

                   var newForm = forms.FirstOrDefault(f => f is NewFormSummaryViewModel) as NewFormSummaryViewModel;
                   // With no new form in the list there is nothing to add, so the command ends
                   // quietly without navigating away.
                   if (newForm == null)
                   {
                       return;
                   }

                   // Position of the new form in the list. For example, in [A, B, New, C] this is
                   // 2, so the form before it is B.
                   var newFormSourceListIndex = _formSourceList.Items.IndexOf(newForm);
                   IForm? previousForm = null;
                   // At index 0 there is no preceding form, so previousForm stays null. It also
                   // stays null when the item before it is not an existing form.
                   if (newFormSourceListIndex > 0)
                   {
                       previousForm = (forms[newFormSourceListIndex - 1] as ExistingFormSummaryViewModel)?.Context.Form;
                   }
                   EventTracker.UserEvent($"Confirm adding form referencing {newForm.FormTemplate.ToLogString()} following {previousForm} to {Context.Process.ToLogString()}");

                   // The service receives the template and the form to follow. Navigation only
                   // pops after the add succeeds, so a failure leaves the page open.
                   await _formService.AddFormAsync(Context.Process, newForm.FormTemplate, previousForm);
                   await _navigationService.PopNavigationStackAsync(false);
               })
               .HandleException(this);

            // Opens a modal template picker and, on a Set result, puts a NewFormSummaryViewModel
            // for the chosen template at its default index.
            _selectFormTemplateCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Change form template");
                    using var disposables = new CompositeDisposable();

                    // Starts with an empty string, so the text filter lets every template through
                    // until the picker pushes filter text into the subject.
                    var titleFilterSubject = new BehaviorSubject<string>(string.Empty);
                    Func<string, Func<FormTemplateOption, bool>> titleFilterPredicate =
                        (filterText) => (o) => string.IsNullOrEmpty(filterText) || o.Option.Title.Contains(filterText,
                            StringComparison.OrdinalIgnoreCase);

                    // Combines the text predicate with the permission predicate for creating
                    // forms. CombineLatest emits nothing until the permission filter has emitted
                    // at least once, so the picker list stays empty until then.
                    var filterBuilder = titleFilterSubject
                        .Select(titleFilterPredicate)
                        .CombineLatest(_processPermissionService.ActionOptionFilter<IFormTemplate>(ProcessPermissionAction.CreateForm, permissionContext),
                            (textFilterPredicate, permissionPredicate) => new Func<FormTemplateOption, bool>(fto => textFilterPredicate(fto) && permissionPredicate(fto.Option)));

                    // Loads the templates of the process template into a local source list. Its
                    // lifetime ends with the using block at the end of the command.
                    _formService.GetFormTemplatesAsync(Context.Process.ProcessTemplate)
                        .ToObservable()
                        .BindToSourceList(out var formTemplateSourceList)
                        .Subscribe()
                        .DisposeWith(disposables);

                    // Wraps, filters and sorts the templates by ascending Sort, then binds them on
                    // the main thread. Each new filter predicate re-evaluates the list.
                    formTemplateSourceList
                        .Connect()
                        .Transform(x => new FormTemplateOption(x))
                        .Filter(filterBuilder)
                        .Sort(SortExpressionComparer<FormTemplateOption>.Ascending(c => c.Option.Sort))
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .Bind(out var filteredFormTemplates)
                        .SubscribeWithExceptionHandling(this)
                        .DisposeWith(Disposables);

                    var pickerViewModel = _formTemplateOptionPickerViewModelFactory(filteredFormTemplates,
                        Presentation.ViewModel.Picker.PickerViewModel.PickerOptions.From(
                            Presentation.Resources.i18n.Strings.AddFormToProcessTemplatePickerTitle, titleFilterSubject));
                    // Take(1).ToTask subscribes right away, before the modal is presented, so an
                    // action raised while the picker opens is not missed.
                    var pickingTask =
                        pickerViewModel.ActionObservable.Take(1).ToTask();

                    await _navigationService.PresentModalAsync(pickerViewModel);
                    var pickerResult = await pickingTask;

                    // Re-reads the list after the picker closes, because form updates may have
                    // changed it while the picker was open.
                    var forms = _formSourceList.Items.ToList();

                    // Only a Set action changes the list; any other result leaves the current new
                    // form, if any, where it is.
                    if (pickerResult.Action == DataInputResultAction.Set)
                    {
                        var selectedFormTemplate = pickerResult.Value.Option;
                        // NewFormSummaryViewModel does not derive from FormSummaryViewModel, so
                        // the cast yields null for it and the Where drops it. Only existing forms
                        // remain.
                        var existingForms = forms.Select(vm => (vm as FormSummaryViewModel)?.Context.Form)
                            .Where(form => form != null).Cast<IForm>();
                        var formIndex = GetDefaultIndex(existingForms,
                            formTemplateSourceList.Items,
                            selectedFormTemplate);
                        // The old new form is removed before inserting, so the returned index,
                        // counted over existing forms only, lines up with the list at insert time.
                        _formSourceList.Edit(l =>
                        {
                            var currentNewForm = l.FirstOrDefault(f => f is NewFormSummaryViewModel);
                            if (currentNewForm != null)
                            {
                                l.Remove(currentNewForm);
                            }

                            l.Insert(formIndex, _newFormViewModelFactory(selectedFormTemplate));
                        });
                    }
                })
                .HandleException(this);
        }

        /// <summary>
        /// Index to focus on.
        /// </summary>
        [Reactive]
        public uint? IndexToFoxusOn { get; private set; }

        /// <summary>
        /// The forms being added.
        /// </summary>
        public ReadOnlyObservableCollection<IFormSummaryViewModel> Forms => _lazyReadonlyForms.Value;

        /// <summary>
        /// Command to select a form template.
        /// </summary>
        public ReactiveCommand<Unit, Unit> SelectFormTemplateCommand => _selectFormTemplateCommand;

        /// <summary>
        /// The command for discarding this process.
        /// </summary>
        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        /// <summary>
        /// Command to save the forms added so far.
        /// </summary>
        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;

        /// <inheritdoc />
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // Runs the base activation first, then subscribes to the list for the lifetime of this
            // activation.
            base.WhenActivated(disposables);

            _formSourceList.Connect()
                .ToCollection()
                .Subscribe(forms =>
                {
                    // Only select the first if there is no current new form
                    var newForm = forms.LastOrDefault(f => f is NewFormSummaryViewModel);
                    // No new form in the list: clear the focus index and open the picker. This
                    // happens on activation with an empty selection and on any later list change
                    // while no new form exists.
                    if (newForm == null)
                    {
                        IndexToFoxusOn = default;
                        SelectFormTemplateCommand.Execute().Subscribe();
                        return;
                    }
                    // Focus follows the new form, so its index updates whenever the list changes
                    // around it.
                    IndexToFoxusOn = (uint)forms.IndexOf(newForm);
                })
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Whether the given form can be moved to the target position.
        /// </summary>
        public bool CanMove(IFormSummaryViewModel vm, int targetPosition)
        {
            // Can only move if the new form is in this process, and is not the first item
            return vm is NewFormSummaryViewModel && targetPosition != 0;
        }

        /// <summary>
        /// Tries to move the given form to the target position.
        /// </summary>
        public bool TryMove(IFormSummaryViewModel vm, int targetPosition)
        {
            // Logs the attempt before validation, so rejected moves are tracked too.
            EventTracker.UserEvent($"Try to move form to position {targetPosition}");
            // Can only move if the new form is in this process, and is not the first item
            if (!CanMove(vm, targetPosition) || !(vm is NewFormSummaryViewModel nfvm))
            {
                return false;
            }

            var forms = _formSourceList.Items.ToList();

            // The target slot must currently hold an existing form. An out-of-range position gives
            // null from ElementAtOrDefault and is rejected.
            if (!(forms.ElementAtOrDefault(targetPosition) is ExistingFormSummaryViewModel fsvm))
            {
                return false;
            }

            // List.Move shifts the items between the two positions. For example, [A, B, New]
            // moving New to 1 gives [A, New, B].
            var index = forms.IndexOf(vm);
            _formSourceList.Edit(l => { l.Move(index, targetPosition); });

            Logger.Info($"Form moved from position {index} to position {targetPosition}");

            return true;
        }

        /// <summary>
        /// Gets the next default position for a certain form template, based on the already existing forms and the list of all form templates.
        /// </summary>
        /// <param name="existingForms">The forms already added to the process.</param>
        /// <param name="availableFormTemplates">The form templates appropriate for the process.</param>
        /// <param name="selectedFormTemplate">The selected form template that we search the index for.</param>
        /// <returns>The default index at which a form template should be inserted.</returns>
        private int GetDefaultIndex(IEnumerable<IForm> existingForms, IEnumerable<IFormTemplate> availableFormTemplates, IFormTemplate selectedFormTemplate)
        {
            // All three arguments are required; null fails the assertions before any work is done.
            existingForms.AssertNotNull(nameof(existingForms));
            availableFormTemplates.AssertNotNull(nameof(availableFormTemplates));
            selectedFormTemplate.AssertNotNull(nameof(selectedFormTemplate));

            // Running maximum over templates in Sort order. It starts at -1, so with no existing
            // forms every template maps to index 0.
            var lastIndex = -1;
            // Ranks the existing forms. OrderBy is stable, so forms of equal rank keep their list
            // order.
            var existingFormsList = existingForms
                .OrderBy(f => f.Rank)
                .ToList();

            // Makes sure the default position is after the last of the form templates of the same kind (assumes that all forms of the same kind are sorted chronologically)
            // Also Makes sure that the forms are inserted in the correct section (i.e. form templates are sorted by Sort)
            // i.e. if form templates A with sort index 1 and B with sort index 2 exists and both a part of the process, and now we want to add a template C with sort index 3,
            // we want to make sure the form is inserted after the last form based on A (with sort index 1)
            return availableFormTemplates.OrderBy(ft => ft.Sort).Select(ft =>
            {
                // For templates A(1), B(2), C(3) and existing forms [A, B, A], A gives 2, B gives
                // max(2,1)=2 and C gives max(2,-1)=2. C is therefore inserted at index 3, after
                // the last A.
                lastIndex = Math.Max(lastIndex,
                    existingFormsList.FindLastIndex(f => f.FormTemplate.Id == ft.Id));
                // ToDictionary throws on duplicate template ids, and the lookup throws if the
                // selected template is not among the available ones.
                return new {Index = lastIndex, FormTemplate = ft};
            }).ToDictionary(x => x.FormTemplate.Id)[selectedFormTemplate.Id].Index + 1;
        }

        /// <summary>
        /// Feeds _formSourceList from the service and binds it to a read-only collection that the
        /// view uses.
        /// </summary>
        private ReadOnlyObservableCollection<IFormSummaryViewModel> InitForms()
        {
            // Every emission carries the full set of forms for the process and is applied on the
            // main thread.
            _formService.ObserveForms(Context.Process)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(forms =>
                {
                    // Existing entries are replaced wholesale on each update and the new form is
                    // put back at its previous index, limited to the length of the list.
                    _formSourceList.Edit(l =>
                    {
                        // Remembers the new form's index before the rebuild, so the user's chosen
                        // position survives the update.
                        var currentNewForm = l.FirstOrDefault(f => f is NewFormSummaryViewModel);
                        var currentNewFormIndex = currentNewForm != null ? l.IndexOf(currentNewForm) : -1;
                        l.RemoveMany(l.Where(x => x is ExistingFormSummaryViewModel)
                            .ToList());
                        // Orders by Rank, then ReceivedDate, then CreatedDate. A null ReceivedDate
                        // counts as DateTimeOffset.MaxValue, so unreceived forms come last within
                        // their rank.
                        l.AddRange(forms.OrderBy(f => f.Rank).ThenBy(f => f.ReceivedDate ?? DateTimeOffset.MaxValue)
                            .ThenBy(f => f.CreatedDate).Select(f => _existingFormViewModelFactory(new FormContext()
                            {
                                Form = f
                            })));
                        if (currentNewForm != null)
                        {
                            l.Remove(currentNewForm);
                            // Puts the new form back, limited to the list length. For example,
                            // with [A, B, New, C] and the forms A, B, C, D arriving, it goes back
                            // at min(2, 4)=2, giving [A, B, New, C, D].
                            l.Insert(Math.Min(currentNewFormIndex, l.Count), currentNewForm);
                        }
                    });
                })
                .DisposeWith(Disposables);

            // This binding stays active for the life of the view model, through Disposables, not
            // only while activated.
            _formSourceList.Connect()
                .Bind(out ReadOnlyObservableCollection<IFormSummaryViewModel> forms)
                .Subscribe()
                .DisposeWith(Disposables);

            return forms;
        }

        /// <summary>
        /// View model to represent an already existing form.
        /// </summary>
        public class ExistingFormSummaryViewModel : FormSummaryViewModel
        {
            /// <inheritdoc />
            public ExistingFormSummaryViewModel(
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IFormContext formContext,
                Func<IResource, ResourceViewModel> resourceViewModelFactory,
                IFormService formService,
                IFormStatusService formStatusService,
                IFormPercentageCompleteService formPercentageCompleteService,
                ILinkFieldService linkFieldService,
                Contract.Formatter.CreatedBy.ICreatedByFormatter<IForm> createdByFormatter,
                Contract.Formatter.DateTime.IDateFormatter dateFormatter, 
                Contract.Converter.DateTime.IDateTimeConverter dateTimeConverter,
                Contract.Manager.IDisplaySettingsManager<IFormDisplaySettings> displaySettingsManager) 
                : base(logger, schedulerProvider,
                    eventTracker,
                    errorTracker,
                    formContext, 
                    resourceViewModelFactory,
                    formService,
                    formStatusService,
                    formPercentageCompleteService,
                    linkFieldService,
                    createdByFormatter, 
                    dateFormatter,
                    dateTimeConverter,
                    displaySettingsManager)
            {
            }
        }

        /// <summary>
        /// View model to represent new, unsaved form to process.
        /// </summary>
        public class NewFormSummaryViewModel : ContextualActivableBaseViewModel<IFormTemplate>, IFormSummaryViewModel
        {
            /// <summary>
            /// Creates the thumbnail view model from the image resource of the first page template.
            /// </summary>
            private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;
            private readonly IFormService _formService;
            private readonly Contract.Manager.IDisplaySettingsManager<IFormDisplaySettings> _displaySettingsManager;

            /// <inheritdoc/>
            public NewFormSummaryViewModel(
                ILogger logger,
                ISchedulerProvider schedulerProvider, 
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IFormTemplate context,
                Func<IResource, ResourceViewModel> resourceViewModelFactory,
                IFormService formService,
                Contract.Manager.IDisplaySettingsManager<IFormDisplaySettings> displaySettingsManager)
                : base(logger, schedulerProvider,
                    eventTracker,
                    errorTracker, 
                    context)
            {
                _resourceViewModelFactory = resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));
                _formService = formService.AssertNotNull(nameof(formService));
                _displaySettingsManager = displaySettingsManager.AssertNotNull(nameof(displaySettingsManager));

                // Seeds the settings at construction, so they are set before activation starts
                // watching the manager.
                FormDisplaySettings = _displaySettingsManager.DisplaySettings;
            }

            /// <inheritdoc />
            public string CreatedBy => null;

            /// <inheritdoc />
            public string? CreatedDate => null;

            /// <inheritdoc />
            public string ReceivedDate => null;

            /// <inheritdoc />
            public int LinkedItemCount => 0;

            /// <inheritdoc />
            public int LinkedDocumentCount => 0;

            /// <inheritdoc />
            public StatusLabel Status => null;

            /// <inheritdoc />
            public string TemplateTitle => Context.Title;

            /// <inheritdoc />
            [Reactive]
            public IResourceViewModel Thumbnail { get; private set; }

            /// <inheritdoc />
            [Reactive]
            public IFormDisplaySettings FormDisplaySettings { get; private set; }

            /// <inheritdoc />
            public bool PercentageCompleteIsLoading => false;

            /// <inheritdoc />
            public double? PercentageComplete => default;

            /// <summary>
            /// Exposes the template this new form will be created from; save and logging read it.
            /// </summary>
            internal IFormTemplate FormTemplate => Context;

            /// <inheritdoc />
            protected override void WhenActivated(CompositeDisposable disposables)
            {
                base.WhenActivated(disposables);

                // Copies a new settings object from the manager on the main thread. The Where
                // skips re-setting the value when it is already the current one.
                this.WhenAnyValue(x => x._displaySettingsManager.DisplaySettings)
                    .Where(s => s != this.FormDisplaySettings)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.FormDisplaySettings)
                    .DisposeWith(disposables);

                // Holds the bindings for the current settings. Assigning a new disposable disposes
                // the previous one, so only one set of bindings is active.
                var dataBindingSerialDisposable = new SerialDisposable()
                    .DisposeWith(disposables);

                // Emits the settings once, then again each time one of its properties changes.
                // Switch drops the previous settings object's stream when FormDisplaySettings is
                // replaced.
                this.WhenAnyValue(x => x.FormDisplaySettings)
                    .Where(s => s != null)
                    .Select(displaySettings =>
                        displaySettings.FromPropertyChangedPattern()
                            .Select(_ => displaySettings)
                            .StartWith(displaySettings))
                    .Switch() 
                    // Switch will automatically dispose the outer order, which means that when the _displaySettingManager.DisplaySettings is switched, the child binding are disposed if it changes
                    .Subscribe(formDisplaySettings =>
                    {
                        dataBindingSerialDisposable.Disposable =
                            SetupDataBindings(formDisplaySettings);
                    })
                    .DisposeWith(disposables);
            }

            /// <summary>
            /// Returns the disposable for all bindings built from these settings; the caller's
            /// SerialDisposable owns it.
            /// </summary>
            private IDisposable SetupDataBindings(IFormDisplaySettings formDisplaySettings)
            {
                var disposables = new CompositeDisposable();
                
                // Null settings produce no bindings and leave Thumbnail as it is.
                if (formDisplaySettings == null)
                {
                    return disposables;
                }
                
                // Thumbnail loading only happens when the settings ask for it; otherwise the
                // thumbnail is cleared.
                if (formDisplaySettings.ShowFormThumbnail)
                {
                    _formService.GetFormPageTemplatesAsync(Context)
                        .ToObservable()
                        .Select(pageTemplates =>
                        {
                            // Picks the page template with the lowest Page number. An empty list
                            // or a missing image resource leaves the thumbnail null.
                            var thumbnailResource = pageTemplates.OrderBy(x => x.Page).FirstOrDefault()?.FormPageTemplateImageResource;
                            if (thumbnailResource == null)
                            {
                                return null;
                            }

                            // The resource view model is disposed with this binding set, so
                            // changing the settings releases the old thumbnail.
                            return _resourceViewModelFactory(thumbnailResource)
                                .DisposeWith(disposables);
                        })
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .BindTo(this, t => t.Thumbnail)
                        .DisposeWith(disposables);
                }
                else
                {
                    // Clears any thumbnail from earlier settings when thumbnails are turned off.
                    Thumbnail = null;
                }

                return disposables;
            }
        }
    }
}
