/*
 * Drives the screen where a user moves a form to another status, adds an optional note, and saves
 * the change as a new status history entry. A private reactive container holds the current status,
 * the selected status, the mandatory-field check state and the operation context that
 * authentication decisions read. Construction builds the commands and a shared, replayed stream of
 * the latest status history. First activation proposes a default target status, and every
 * activation wires the title binding, the mandatory-field checks and the warning message. The edit
 * command opens a filtered, sorted picker whose choice becomes the selected status, and Save
 * authenticates when required before adding the history entry.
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
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Navigation;
using Business.Contract.Extension.Model.Form;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Permission.Form;
using Business.Contract.Service.Form;
using Business.Contract.Service.Permission.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Service.AuthenticatedOperation;
using Presentation.Extension;
using Presentation.Extension.Helper.Permission;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Picker;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer
{
  /// <summary>
  /// Context is an IFormContext, and its Form is the form whose status is read, filtered and
  /// changed throughout. Subscriptions made in the constructor or in OnFirstActivation go to
  /// Disposables and live as long as the view model. Those made in WhenActivated go to the
  /// per-activation set.
  /// </summary>
  public class FormViewerChangeFormStatusViewModel : ContextualActivableBaseViewModel<IFormContext>
  {
    private readonly IFormStatusService _formStatusService;
    private readonly IFormFieldService _formFieldService;
    private readonly Business.Contract.Service.Permission.Form.IFormPermissionService _formPermissionService;
    private readonly IDialogService _dialogService;
    private readonly INavigationService _navigationService;
    private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
    private readonly IAuthenticatedOperationService<IFormStatusChangeOperationContext> _formStatusChangeAuthenticatedOperationService;
    private readonly IPermissionContextHelper _permissionContextHelper;
    /// <summary>
    /// Optional receiver of each history entry the Save command creates. It is null unless a caller
    /// passes one.
    /// </summary>
    private readonly IObserver<IFormStatusHistory> _formStatusHistoryObserver;
    /// <summary>
    /// Builds the picker from the bound option collection and the picker options. The edit command
    /// calls it once per opening.
    /// </summary>
    private readonly Func<ReadOnlyObservableCollection<FormStatusOption>, PickerViewModel.PickerOptions?, PickerViewModel<FormStatusOption>>
      _formStatusPickerViewModelFactory;

    /// <summary>
    /// Holds the single replayed history stream, shared by the picker predicate, the default
    /// selection, the operation-context binding and the mandatory-field check.
    /// </summary>
    private readonly Lazy<IObservable<IFormStatusHistory>> _lazyLatestFormStatusHistoryObservable;
    /// <summary>
    /// Holds the mutable state that the pipelines observe and write. It is also handed to the
    /// permission service as an IFormOptionPermissionContext.
    /// </summary>
    private readonly PropertyIsolationContainer _propertyIsolationContainer;
    /// <summary>
    /// Current permission context narrowed to this form. Every permission query here uses it,
    /// except the per-status Edit check, which builds its own.
    /// </summary>
    private readonly IConfigurableGlobalPermissionContext _permissionContext;

    private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
    private readonly ReactiveCommand<Unit, Unit> _saveCommand;
    private readonly ReactiveCommand<Unit, Unit> _editFormStatusCommand;
    private readonly ReactiveCommand<Unit, Unit> _clearCommentCommand;

    /// <summary>
    /// Title of the selected status. It is bound during activation and is null while nothing is
    /// selected.
    /// </summary>
    [Reactive] public string FormStatus { get; private set; }
    /// <summary>
    /// Sent as the Note of the new history entry on save. The clear command resets it to an empty
    /// string.
    /// </summary>
    [Reactive] public string Comment { get; set; }
    /// <summary>
    /// Message shown about the mandatory-field check or the authentication device. It is null when
    /// nothing needs to be said.
    /// </summary>
    [Reactive] public InformativeMessage WarningMessage { get; private set; }

    public ReactiveCommand<Unit, Unit> EditFormStatusCommand => _editFormStatusCommand;
    public ReactiveCommand<Unit, Unit> ClearCommentCommand => _clearCommentCommand;
    public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;
    public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;

    public FormViewerChangeFormStatusViewModel(
      ILogger logger,
      ISchedulerProvider schedulerProvider,
      IEventTracker eventTracker,
      IErrorTracker errorTracker,
      IFormContext formContext,
      IFormStatusService formStatusService,
      IFormFieldService formFieldService,
      Business.Contract.Service.Permission.Form.IFormPermissionService formPermissionService,
      IPermissionContextHelper permissionContextHelper,
      IDialogService dialogService,
      IDialogConfigurationFactory dialogConfigurationFactory,
      IAuthenticatedOperationService<IFormStatusChangeOperationContext> formStatusChangeAuthenticatedOperationService,
      INavigationService navigationService,
      Func<ReadOnlyObservableCollection<FormStatusOption>, PickerViewModel.PickerOptions?, PickerViewModel<FormStatusOption>>
        formStatusPickerViewModelFactory,
      IObserver<IFormStatusHistory> formStatusHistoryObserver = null
    ) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext)
    {
      // Each injected service that is asserted here must be non-null. The history observer is
      // optional and defaults to null.
      formStatusService.AssertNotNull(nameof(formStatusService));
      formPermissionService.AssertNotNull(nameof(formPermissionService));
      dialogService.AssertNotNull(nameof(dialogService));
      navigationService.AssertNotNull(nameof(navigationService));
      dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
      formStatusChangeAuthenticatedOperationService.AssertNotNull(nameof(formStatusChangeAuthenticatedOperationService));
      permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
      formStatusPickerViewModelFactory.AssertNotNull(nameof(formStatusPickerViewModelFactory));

      _formStatusService = formStatusService;
      _formFieldService = formFieldService;
      _formPermissionService = formPermissionService;
      _dialogService = dialogService;
      _navigationService = navigationService;
      _dialogConfigurationFactory = dialogConfigurationFactory;
      _formStatusChangeAuthenticatedOperationService = formStatusChangeAuthenticatedOperationService;
      _permissionContextHelper = permissionContextHelper;
      _formStatusHistoryObserver = formStatusHistoryObserver;

      _formStatusPickerViewModelFactory = formStatusPickerViewModelFactory;

      // The container is disposed with the view model, so its reactive properties stop notifying
      // after disposal.
      _propertyIsolationContainer = new PropertyIsolationContainer().DisposeWith(Disposables);
      // Form-scoped permission context. Disposing the view model also disposes this context.
      _permissionContext =
        _permissionContextHelper.GetCurrentContext()
                                .WithFormContext(Context).DisposeWith(Disposables);

      // The same operation context object is kept for the view model's life. Activation bindings
      // later write its CurrentFormStatus and NewFormStatus, and ShouldAuthenticate,
      // AuthenticateAsync and CanAuthenticate all receive this instance.
      _propertyIsolationContainer.FormStatusChangeOperationContext =
        new FormStatusChangeOperationContext { Form = Context.Form };

      // The latest status history stream is created on first use and replayed with a buffer of
      // one. The picker, the default selection and the binding code then share a single
      // subscription. The connection lives until the view model is disposed.
      _lazyLatestFormStatusHistoryObservable = new Lazy<IObservable<IFormStatusHistory>>(() =>
      {
        // Replay(1) lets late subscribers, such as a picker opened later, get the most recent
        // history entry immediately instead of waiting for the next change.
        var formStatusHistoryConnectableObservable =
          _formStatusService.ObserveLatestFormStatusHistory(Context.Form).Replay(1);
        // Connecting here makes the stream hot as soon as Value is first read, whether or not
        // anyone is subscribed yet.
        formStatusHistoryConnectableObservable.Connect().DisposeWith(Disposables);
        return formStatusHistoryConnectableObservable;
      });

      // Asks for confirmation before leaving the screen, so an unsaved status change and comment
      // are not silently discarded.
      _cancelCommand =
        ReactiveCommand.CreateFromTask(async () =>
                       {
                         // Recorded before the dialog, so the event is logged even when the user
                         // then stays on the screen.
                         EventTracker.UserEvent("Discard");
                         
                         var areYouSureBeforeBackDialogResult =
                           await _dialogService.ShowAsync(
                             _dialogConfigurationFactory.CreateAreYouSureConfirmationDialog());

                         // The view is left only when the dialog returns the button with Id "ok".
                         // Dismissing the dialog or choosing any other button keeps the user on
                         // the screen.
                         if (areYouSureBeforeBackDialogResult.ButtonClicked?.Id == "ok") 
                           await _navigationService.PopNavigationStackAsync();
                       })
                       .HandleException(this)
                       .DisposeWith(Disposables);

      // Save stays disabled until the view is first activated. Only then is the can-execute
      // pipeline subscribed, on the main thread.
      var saveCommandCanExecuteObservable =
        this.DeferObservableSubscriptionToFirstActivation(FormStatusChangeOperationContextChangedObservableSelector,
                                                          false,
                                                          SchedulerProvider.MainThreadScheduler);
      // Can-execute comes from the deferred selector. Save is enabled only when a different status
      // is selected, authentication is possible and the mandatory-field level allows it.
      _saveCommand =
        ReactiveCommand.CreateFromTask(async () =>
                       {
                         EventTracker.UserEvent("Save");

                         // Read at execution time, so it holds whatever statuses the activation
                         // bindings last wrote into it.
                         var formStatusChangeOperationContext = _propertyIsolationContainer.FormStatusChangeOperationContext;

                         // Only the first answer of ShouldAuthenticate is used. If authentication
                         // fails, it is expected to throw before the status is saved. The
                         // exception handler then shows the identity-failure message instead of
                         // the general one.
                         if (await _formStatusChangeAuthenticatedOperationService.ShouldAuthenticate(formStatusChangeOperationContext)
                                                                                 .FirstAsync())
                         {
                           // These log lines bracket the authentication, so a log without the
                           // second line shows where the save stopped.
                           Logger.Info("Confirming user's identity...");
                           await  _formStatusChangeAuthenticatedOperationService.AuthenticateAsync(formStatusChangeOperationContext);
                           Logger.Info("User's identity confirmed!");
                         }
                         else
                         {
                           // In this branch the save goes ahead straight away, with no identity
                           // prompt.
                           Logger.Info("User's identity doesn't need to be confirmed!");
                         }

                         //save
                         var formStatusHistory =
                           await _formStatusService
                                 .AddFormStatusHistoryAsync(Context.Form,
                                                            new FormStatusHistoryInfo
                                                            {
                                                              FormStatus = _propertyIsolationContainer.SelectedFormStatus,
                                                              Note = Comment,
                                                            });
                         // Reached only after the history entry has been added with the selected
                         // status and the Comment as its note. An exception thrown earlier stops
                         // execution before this line.
                         Logger.Info("Status added, close change form status view.");
                         // The new history entry is pushed to the optional observer, which can be
                         // absent.
                         _formStatusHistoryObserver?.OnNext(formStatusHistory);
                       }, saveCommandCanExecuteObservable)
                       .HandleException(this, errorMessageProvider: ex =>
                                                                  ex switch
                                                                  {
                                                                    AuthenticationFailedException =>
                                                                      Strings
                                                                        .ConfirmUserIdentityAuthenticationFailedErrorMessage,
                                                                    _ => Strings.GeneralErrorMessage
                                                                  })
                       .DisposeWith(Disposables);

      // Opens the status picker. It builds a filtered option list for that single opening and
      // copies the user's choice into the selected status.
      _editFormStatusCommand = ReactiveCommand.CreateFromTask(async () =>
                              {
                                EventTracker.UserEvent("Change form status");

                                // The source list, the filter subscriptions and the bound
                                // collection live only while the picker is open. They are disposed
                                // once the user has chosen or dismissed.
                                using (var disposables = new CompositeDisposable())
                                {
                                  // Rebuilt from the loaded statuses each time the permission
                                  // inputs change. The filtered and sorted view of it is what the
                                  // picker shows.
                                  var formStatusSourceList = new SourceList<FormStatusOption>();

                                  // Starts with an empty string, so every option passes the text
                                  // test until other text arrives. The subject is passed to the
                                  // picker through its options.
                                  var filterTextSubject = new BehaviorSubject<string>(string.Empty);

                                  // An empty filter accepts every option. Otherwise the title must
                                  // contain the text, ignoring case. For example, "clo" matches a
                                  // title "Closed", and "xyz" matches nothing.
                                  var textPredicate =
                                    filterTextSubject.Select<string, Func<FormStatusOption, bool>>(filterText => o => 
                                                                                                      string.IsNullOrEmpty(
filterText)                                                                                                      || o.Option.Title
                                                                                                          .Contains(
                                                                                                            filterText,
                                                                                                            StringComparison
                                                                                                              .OrdinalIgnoreCase));

                                  // Reading Value here connects the shared history stream if
                                  // nothing has done so yet.
                                  var latestFormStatusHistoryObservable =
                                    _lazyLatestFormStatusHistoryObservable.Value;
                                  // The picker never offers the status the form is already in.
                                  var permissionPredicateObservable =
                                    latestFormStatusHistoryObservable
                                     .Select<IFormStatusHistory, Func<IFormStatus, bool>>(s => state => state.Id != s.FormStatus.Id);
                                  // An option must be a different status from the current one and
                                  // must also pass the text filter. CombineLatest re-evaluates
                                  // whenever either predicate changes.
                                  var statusFilter = permissionPredicateObservable
                                                     .CombineLatest(
                                                        textPredicate,
                                                        (s1, s2) => (Func<FormStatusOption, bool>)(state => s1(state.Option) && s2(state)));
                                  // While the current status is terminal, options come only from
                                  // the Reopen permission filter. Otherwise an option passes the
                                  // Change filter or the Close filter, or it is the current status
                                  // itself. Switch drops the old permission subscription when the
                                  // current status changes. For example, with current status
                                  // "Open" and the Change filter rejecting "Archived", "Archived"
                                  // still appears if the Close filter accepts it.
                                  var formStatusPickerFilter =
                                    this.WhenAnyValue(vm => vm._propertyIsolationContainer.CurrentFormStatus)
                                      .Select(currentFormStatus => 
                                              currentFormStatus?.IsTerminal ?? false
                                                ? _formPermissionService.ActionOptionFilter<IFormStatus>(FormPermissionAction.Reopen,
                                                                                                         _permissionContext)
                                                : _formPermissionService
                                                  .ActionOptionFilter<IFormStatus>(FormPermissionAction.ChangeFormStatus,
                                                                                   _permissionContext)
                                                  .CombineLatest(
                                                    _formPermissionService.ActionOptionFilter<IFormStatus>(
                                                      FormPermissionAction.Close,
                                                      _permissionContext),
                                                    (changeStatusPredicate, closeStatusPredicate) =>
                                                      (Func<IFormStatus, bool>)(s =>
                                                                                  changeStatusPredicate.Invoke(s) ||
                                                                                  closeStatusPredicate.Invoke(
                                                                                    s) ||
                                                                                  s.Id == currentFormStatus?.Id)))
                                      .Switch();

                                  // The picker collection is the source list filtered by
                                  // permission and by the status and text predicates, then sorted
                                  // by ascending Sort. Changes are applied on the main thread,
                                  // because the bound collection feeds the picker's UI.
                                  formStatusSourceList.Connect()
                                                      .Filter(formStatusPickerFilter
                                                                .CombineLatest(statusFilter,
                                                                               (permissionPredicate, statusPredicate) => (Func<FormStatusOption, bool>)(s =>
                                                                                  permissionPredicate.Invoke(s.Option) &&
                                                                                  statusPredicate.Invoke(s)))
                                                             )
                                                      .Sort(SortExpressionComparer<FormStatusOption>.Ascending(c => c.Option.Sort))
                                                      .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                                      .Bind(out var formStatusCollection)
                                                      .Subscribe()
                                                      .DisposeWith(disposables);

                                  // The task becomes a one-value observable. CombineLatest waits
                                  // until the status list and both permission flags have each
                                  // produced a value, then rebuilds the source list on every later
                                  // flag change.
                                  _formStatusService.GetFormStatusesAsync(Context.Form.FormTemplate)
                                                    .ToObservable()
                                                    .CombineLatest(
                                                      _formPermissionService.IsActionAllowed(FormPermissionAction.ChangeFormStatus,
                                                                                             _permissionContext),
                                                      _formPermissionService.IsActionAllowed(FormPermissionAction.Close,
                                                                                             _permissionContext),
                                                      (a, b, c) => new
                                                                   {
                                                                     Collection = a
                                                                   , AllowChange = b
                                                                   , AllowClose = c
                                                                   }
                                                     )
                                                    .Subscribe(x => formStatusSourceList.Edit(l =>
                                                    {
                                                      // The list is rebuilt on every permission change.
                                                      // Non-terminal statuses need Change permission and
                                                      // terminal statuses need Close permission. If both
                                                      // permissions are false, the picker is empty.
                                                      l.Clear();
                                                      // With Change permission, every non-terminal status
                                                      // of the template is offered before the finer
                                                      // filters run.
                                                      if (x.AllowChange)
                                                      {
                                                        l.AddRange(x.Collection
                                                                    .Where(s => !s.IsTerminal)
                                                                    .Select(s => new FormStatusOption(s)));
                                                      }

                                                      // Terminal statuses enter the list only with Close
                                                      // permission. Finer filtering still happens in the
                                                      // Filter stage.
                                                      if (x.AllowClose)
                                                      {
                                                        l.AddRange(x.Collection
                                                                    .Where(s => s.IsTerminal)
                                                                    .Select(s => new FormStatusOption(s)));
                                                      }
                                                    }))
                                                    .DisposeWith(disposables);

                                  // The collection passed here is the bound output of the pipeline
                                  // above. It updates live while the picker is open.
                                  var formStatusPickerViewModel =
                                    _formStatusPickerViewModelFactory(formStatusCollection,
                                                                      PickerViewModel.PickerOptions.From(
                                                                        Strings
                                                                          .FormViewerChangeFormStatusPickerTitle,
                                                                        filterTextSubject));

                                  // Presenting the modal completes before the user acts, so the
                                  // result is awaited separately below.
                                  await _navigationService.PresentModalAsync(formStatusPickerViewModel);

                                  // Only the picker's first action is taken, and the code waits
                                  // here until the user acts.
                                  var selectDataInputResult =
                                    await formStatusPickerViewModel.ActionObservable
                                                                   .Take(1)
                                                                   .FirstAsync();

                                  // Any action other than OK leaves the previous selection
                                  // unchanged.
                                  if (selectDataInputResult.Action == DataInputResultAction.Set)
                                  {
                                    // Setting this drives the title, the operation context's
                                    // NewFormStatus, the mandatory-field re-check and Save's
                                    // can-execute.
                                    _propertyIsolationContainer.SelectedFormStatus = selectDataInputResult.Value.Option;
                                  }
                                }
                              })
                              .HandleException(this)
                              .DisposeWith(Disposables);
      // Can-execute example: null and "" disable the command, and "a" enables it.
      _clearCommentCommand = ReactiveCommand.Create(() =>
                              {
                                EventTracker.UserEvent("Clear note");
                                // Clear is enabled only while the comment is non-empty.
                                Comment = string.Empty;
                              }, this.WhenAnyValue(vm => vm.Comment).Select(t => (t?.Length ?? 0) > 0))
                              .HandleException(this)
                              .DisposeWith(Disposables);
    }

    /// <summary>
    /// Runs once, on the first activation only. A default target status is proposed here, and the
    /// current status is tracked for the view model's whole life.
    /// </summary>
    protected override void OnFirstActivation()
    {
      // The base call runs before this view model's own wiring.
      base.OnFirstActivation();

      // A default is picked only when no status has been selected yet. It is the first allowed,
      // non-draft status that sorts after the current status, or null if there is none.
      if (_propertyIsolationContainer.SelectedFormStatus == null)
      {
        // Take(1) applies only the first default. A later user selection is not overwritten by
        // this binding.
        Task.Run(() => GetCurrentFormStatus())
            .ToObservable()
            .Take(1)
            .BindTo(this, t => t._propertyIsolationContainer.SelectedFormStatus)
            .DisposeWith(Disposables);
      }

      // A separate, unshared subscription feeds CurrentFormStatus, which the picker's permission
      // filter and Save's can-execute observe. A null history entry yields a null current status.
      _formStatusService.ObserveLatestFormStatusHistory(Context.Form)
                        .Select(h => h?.FormStatus)
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .BindTo(this, t => t._propertyIsolationContainer.CurrentFormStatus)
                        .DisposeWith(Disposables);
    }

    /// <summary>
    /// Everything subscribed here goes to the per-activation disposables and is rebuilt on each
    /// activation.
    /// </summary>
    protected override void WhenActivated(CompositeDisposable disposables)
    {
      base.WhenActivated(disposables);

      // Keeps the displayed title in step with the selection. A null selection shows a null title.
      this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedFormStatus)
        .Select(o => o?.Title)
        .ObserveOn(SchedulerProvider.MainThreadScheduler)
        .BindTo(this, t => t.FormStatus)
        .DisposeWith(disposables);

      // The operation context is kept in step with the current and selected statuses. This is what
      // authentication decisions are based on.
      _lazyLatestFormStatusHistoryObservable.Value
                                            .Select(h => h?.FormStatus)
                                            .BindTo(this, t => t._propertyIsolationContainer.FormStatusChangeOperationContext.CurrentFormStatus)
                                            .DisposeWith(disposables);
      // Together with the binding above, this ensures authentication decisions see both ends of
      // the change the user is about to save.
      this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedFormStatus)
        .BindTo(this, t => t._propertyIsolationContainer.FormStatusChangeOperationContext.NewFormStatus)
        .DisposeWith(disposables);

      // The container is captured as a local so that the permission service is handed that object.
      var propertyIsolationContainer = _propertyIsolationContainer;

      // Static options attached to the Change action. The check below looks for
      // RequiresMandatoryFieldsFilled in them.
      var changeStaticOptionsObservable =
        _formPermissionService.ObserveStaticOptions(FormPermissionAction.ChangeFormStatus,
                                                    _permissionContext,
                                                    propertyIsolationContainer);
      // Static options attached to the Close action. They are used when the selected status is
      // terminal.
      var closeStaticOptionsObservable =
        _formPermissionService.ObserveStaticOptions(FormPermissionAction.Close,
                                                    _permissionContext,
                                                    propertyIsolationContainer);

      // Computes which mandatory field templates must already be filled for the chosen transition.
      // Publish().RefCount() shares one evaluation between the level pipeline and the result
      // pipeline. The field templates are loaded once per activation and combined with each
      // selection.
      var mandatoryFieldTemplatesObservable =
        this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedFormStatus)
            .CombineLatest(_lazyLatestFormStatusHistoryObservable.Value,
                           (selectedStatus, currentStatus) => new { Selected = selectedStatus, Current = currentStatus })
            .ObserveOn(SchedulerProvider.TaskPoolScheduler)
            .Do(x =>
                {
                  // Each new selection resets the level to Unknown and the result to Unknown
                  // before the field templates are evaluated. This keeps Save disabled and shows
                  // the "checking" message until fresh values arrive. With no selection, the level
                  // is DontCare.
                  _propertyIsolationContainer.MandatoryFieldsFillingCheckingLevel =
                    x.Selected == null
                      ? MandatoryFieldsFillingCheckingLevel.DontCare
                      : MandatoryFieldsFillingCheckingLevel.Unknown;
                  // Without this reset, a Passed result from an earlier selection could briefly
                  // enable Save for a new one.
                  _propertyIsolationContainer.MandatoryFieldsFillingCheckingResult =
                    MandatoryFieldsFillingCheckingResult.Unknown;
                })
            .Where(x => x?.Selected != null)
            .ObserveOn(SchedulerProvider.TaskPoolScheduler)
            .CombineLatest(_formFieldService.GetFormFieldTemplatesAsync(Context.Form.FormTemplate).ToObservable(),
                           (x, fieldTemplates) => new { x.Selected, x.Current, FormFieldTemplates = fieldTemplates })
            .Select(async x =>
                    {
                      // Only a move forward in Sort order is checked. If the selected status sorts
                      // at or before the current one, null is returned, and the level then becomes
                      // DontCare.
                      if (x.Selected.Sort <= x.Current.FormStatus.Sort)
                        return null;

                      // A permission context for the selected status answers whether the form
                      // would still be editable after the move. It is disposed right after that
                      // single answer.
                      var permissionContext =
                        _permissionContextHelper.GetCurrentContext()
                                                .With(Context.Form, x.Selected);
                      var isAllowed =
                        await _formPermissionService.IsActionAllowed(FormPermissionAction.Edit, permissionContext)
                                                    .FirstAsync();
                      permissionContext.Dispose();

                      // Example: current Sort 2 and selected Sort 5. The field templates are
                      // filtered by editability, and the following Switch keeps only the result
                      // for the newest selection, so a slow earlier evaluation cannot overwrite a
                      // later one.
                      if (isAllowed)
                      {
                        // When the user may still edit the form in the selected status, only
                        // mandatory fields that become read-only are checked. Those fields are
                        // editable now but not after the change. Fields still editable afterwards
                        // can be filled later.
                        return x.FormFieldTemplates
                                .Where(t => t.IsMandatory)
                                .Where(t => t.CanBeEdited(x.Current) && !t.CanBeEdited(x.Selected))
                                .ToList();
                      }

                      // When editing is not allowed in the selected status, every mandatory field
                      // editable in the current status must already be filled. After the change
                      // they can no longer be filled.
                      return x.FormFieldTemplates
                              .Where(t => t.IsMandatory)
                              .Where(t => t.CanBeEdited(x.Current))
                              .ToList();
                    })
            .Switch()
            .Publish()
            .RefCount();

      // Turns the required template list and the static options into a checking level. A change in
      // the templates or in either option set recomputes it.
      mandatoryFieldTemplatesObservable
        .CombineLatest(changeStaticOptionsObservable,
                       closeStaticOptionsObservable,
                       (templates, changeStaticOptions, closeStaticOptions) =>
                         (templates, changeStaticOptions, closeStaticOptions))
        .ObserveOn(SchedulerProvider.TaskPoolScheduler)
        .Select(x =>
                {
                  var (templates, changeStaticOptions, closeStaticOptions) = x;

                  // A null list means the status is not moving forward. An empty list means
                  // nothing has to be filled. Either way no check is needed.
                  if (templates == null || !templates.Any())
                    return MandatoryFieldsFillingCheckingLevel.DontCare;

                  // Close permissions govern terminal target statuses, and Change permissions
                  // govern the rest. MandatoryFieldsRequired turns an unfilled field into a
                  // blocking error. Without that option it is only a warning.
                  if (!_propertyIsolationContainer.SelectedFormStatus.IsTerminal &&
                      changeStaticOptions.Contains(ActionStaticOption.RequiresMandatoryFieldsFilled))
                    return MandatoryFieldsFillingCheckingLevel.Error;

                  if (_propertyIsolationContainer.SelectedFormStatus.IsTerminal &&
                      closeStaticOptions.Contains(ActionStaticOption.RequiresMandatoryFieldsFilled))
                    return MandatoryFieldsFillingCheckingLevel.Error;

                  // Fields must be filled but no option makes this blocking, so an unfilled field
                  // only produces a warning and Save stays enabled.
                  return MandatoryFieldsFillingCheckingLevel.Warning;
                })
        .SubscribeWithExceptionHandling(this,
                                        mandatoryFieldsFillingCheckingLevel =>
                                          _propertyIsolationContainer.MandatoryFieldsFillingCheckingLevel =
                                            mandatoryFieldsFillingCheckingLevel)
        .DisposeWith(disposables);

      // Checks that every required template has a filled latest history entry. An image field
      // needs a non-null Value, and any other field needs a non-empty RawValue. A missing history
      // entry fails the check. Null or empty template lists emit nothing, which leaves the result
      // Unknown, but the DontCare level then hides the message.
      mandatoryFieldTemplatesObservable
        .CombineLatest(_formFieldService.ObserveFormFieldLatestHistoryAllTemplates(Context.Form),
                       (mandatoryFieldTemplates, fieldHistories) =>
                         (templates: mandatoryFieldTemplates,
                           fieldHistories))
        .Where(t => t.templates?.Count > 0)
        .Select(t => t.templates.All(y => t.fieldHistories.TryGetValue(y.Id, out var fh)
                                       && fh != null
                                       && fh switch
                                          {
                                            IImageFormFieldHistory image => image.Value != null,
                                            _                            => !string.IsNullOrEmpty(fh
                                              .RawValue)
                                          }))
        .Select(x => x
                       ? MandatoryFieldsFillingCheckingResult.Passed
                       : MandatoryFieldsFillingCheckingResult.Failed)
        .ObserveOn(SchedulerProvider.MainThreadScheduler)
        .SubscribeWithExceptionHandling(this,
                                        result => _propertyIsolationContainer
                                                    .MandatoryFieldsFillingCheckingResult =
                                                  result)
        .DisposeWith(disposables);

      // Combines level and result into the message shown. If authentication is not possible, the
      // device-not-configured error replaces the message. The stream starts with the checking
      // message before any value is known.
      this.WhenAnyValue(x => x._propertyIsolationContainer.MandatoryFieldsFillingCheckingLevel,
                        x => x._propertyIsolationContainer.MandatoryFieldsFillingCheckingResult,
                        (level, result) => new { Level = level, Result = result })
        .ObserveOn(SchedulerProvider.TaskPoolScheduler)
        .Select(x =>
                {
                  // A DontCare level or a Passed result shows no message. Either Unknown shows
                  // "checking". Only a Failed result escalates, to a warning or an error depending
                  // on the level.
                  if (x.Level == MandatoryFieldsFillingCheckingLevel.DontCare ||
                      x.Result == MandatoryFieldsFillingCheckingResult.Passed)
                    return null;

                  // This runs after DontCare and Passed have already been handled, so an Unknown
                  // on either side means the check is still running.
                  if (x.Level == MandatoryFieldsFillingCheckingLevel.Unknown ||
                      x.Result == MandatoryFieldsFillingCheckingResult.Unknown)
                    return InformativeMessage.Info(Strings
                                                     .FormViewerChangeFormStatusMandatoryFieldsCheckingMessage);

                  // Example: level Warning and result Failed give a warning, and Save stays
                  // enabled.
                  if (x.Level == MandatoryFieldsFillingCheckingLevel.Warning &&
                      x.Result == MandatoryFieldsFillingCheckingResult.Failed)
                    return InformativeMessage.Warning(Strings
                                                        .FormViewerChangeFormStatusMandatoryFieldsWarningMessage);

                  // Example: level Error and result Failed give an error, and Save stays disabled.
                  if (x.Level == MandatoryFieldsFillingCheckingLevel.Error &&
                      x.Result == MandatoryFieldsFillingCheckingResult.Failed)
                    return InformativeMessage.Error(Strings
                                                      .FormViewerChangeFormStatusMandatoryFieldsErrorMessage);

                  // Not reached by the cases the enums currently define. It shows no message.
                  return null;
                })
        .CombineLatest(
           _formStatusChangeAuthenticatedOperationService.CanAuthenticate(_propertyIsolationContainer
                                                                            .FormStatusChangeOperationContext),
           (x, canAuthenticate) => canAuthenticate ? x : InformativeMessage.Error(Strings.ConfirmUserIdentityDeviceNotConfiguredErrorMessage)
          )
        .StartWith(InformativeMessage.Info(Strings.FormViewerChangeFormStatusMandatoryFieldsCheckingMessage))
        .ObserveOn(SchedulerProvider.MainThreadScheduler)
        .BindTo(this, t => t.WarningMessage)
        .DisposeWith(disposables);
    }

    /// <summary>
    /// Feeds Save's can-execute. It yields false while nothing is selected, while the selection has
    /// the current status's Id, or while authentication is not possible. Otherwise it follows the
    /// mandatory-field level and result. Switch drops the inner level stream whenever those
    /// conditions change.
    /// </summary>
    private IObservable<bool>
      FormStatusChangeOperationContextChangedObservableSelector() =>
      this.WhenAnyValue(vm => vm._propertyIsolationContainer.SelectedFormStatus)
        .CombineLatest(
          this.WhenAnyValue(vm => vm._propertyIsolationContainer.CurrentFormStatus),
          _formStatusChangeAuthenticatedOperationService.CanAuthenticate(_propertyIsolationContainer.FormStatusChangeOperationContext),
          (selectedFormStatus, currentFormStatus, canAuthenticate) => (selectedFormStatus, currentFormStatus, canAuthenticate))
        .Select(x => x.selectedFormStatus != null && x.selectedFormStatus?.Id != x.currentFormStatus?.Id && x.canAuthenticate
                ? this.WhenAnyValue(vm => vm._propertyIsolationContainer.MandatoryFieldsFillingCheckingLevel)
                  .CombineLatest(this.WhenAnyValue(vm => vm._propertyIsolationContainer.MandatoryFieldsFillingCheckingResult),
                               (level, result) => (level, result))
                  .Throttle(TimeSpan.FromMilliseconds(50)) // have to wait a while for other changes to settle
                  .Select(t =>
                          {
                            // Example: level Error with result Failed gives false. Level Warning
                            // with result Failed gives true.
                            var (level, result) = t;

                            // Unknown blocks saving until the level calculation finishes. DontCare
                            // and Warning allow saving whatever the fill result is. Error allows
                            // saving only when every mandatory field has passed.
                            return level switch
                                   {
                                     MandatoryFieldsFillingCheckingLevel.Unknown => false,
                                     MandatoryFieldsFillingCheckingLevel.DontCare => true,
                                     MandatoryFieldsFillingCheckingLevel.Warning  => true,
                                     _                                            => result == MandatoryFieldsFillingCheckingResult.Passed
                                   };
                          })
                : Observable.Return(false))
        .Switch();

    /// <summary>
    /// Despite its name, this returns a proposed target status: the lowest-sorted allowed,
    /// non-draft status above the current one.
    /// </summary>
    private async Task<IFormStatus> GetCurrentFormStatus()
    {
      // This waits for the first history entry that has a non-null status. If the replayed history
      // never yields one, this task does not complete.
      var currentStatus =
        await _lazyLatestFormStatusHistoryObservable.Value
                                                    .Select(h => h?.FormStatus)
                                                    .Where(s => s != null)
                                                    .Take(1)
                                                    .FirstAsync();

      // Without Change or Close permission, no default is proposed.
      var filter =
        await _formPermissionService
              .IsActionAllowed(FormPermissionAction.ChangeFormStatus, _permissionContext)
              .CombineLatest(_formPermissionService
                               .IsActionAllowed(FormPermissionAction.Close, _permissionContext),
                             (change, close) => change || close)
              .FirstAsync();

      // When neither permission holds, the status list is not loaded at all.
      if (filter)
      {
        // Loads all statuses of the form's template. Permission filtering is applied afterwards in
        // memory.
        var collection =
          await _formStatusService.GetFormStatusesAsync(Context.Form.FormTemplate);

        // Only the first pair of permission predicates is used, so a later permission change does
        // not alter the default already chosen.
        var optionFilter =
          await _formPermissionService
                .ActionOptionFilter<IFormStatus>(FormPermissionAction.ChangeFormStatus,
                                                 _permissionContext)
                .CombineLatest(
                   _formPermissionService.ActionOptionFilter<IFormStatus>(FormPermissionAction.Close,
                                                                          _permissionContext),
                   (changeFilter, closeFilter) =>
                     (Func<IFormStatus, bool>)(s => changeFilter.Invoke(s) || closeFilter.Invoke(s)))
                .FirstAsync();

        // Example: current Sort 1, a draft at Sort 2 and allowed statuses at Sort 3 and 4 give the
        // status at Sort 3. If no allowed status sorts higher, the result is null.
        return collection.Where(optionFilter)
                         .OrderBy(s => s.Sort)
                         .FirstOrDefault(s => !s.IsDraft && s.Sort > currentStatus.Sort);
      }

      // A null return leaves the selection empty, so Save stays disabled until the user picks a
      // status.
      return null;
    }

    /// <summary>
    /// The reactive state lives in a private object so the picker filter and the permission service
    /// see it without it being exposed as view model properties.
    /// </summary>
    private class PropertyIsolationContainer : DisposableReactiveObject, IFormOptionPermissionContext
    {
      /// <summary>
      /// The status the form is in now. It is written from the history stream during the view
      /// model's life.
      /// </summary>
      [Reactive] public IFormStatus CurrentFormStatus { get; set; }
      /// <summary>
      /// The target status the user chose or the default proposed. Most of the pipelines react to
      /// it.
      /// </summary>
      [Reactive] public IFormStatus SelectedFormStatus { get; set; }
      /// <summary>
      /// How strictly unfilled mandatory fields are treated for the selected transition.
      /// </summary>
      [Reactive] public MandatoryFieldsFillingCheckingLevel MandatoryFieldsFillingCheckingLevel { get; set; }
      /// <summary>
      /// Whether every required mandatory field is filled. It is reset to Unknown on each new
      /// selection.
      /// </summary>
      [Reactive] public MandatoryFieldsFillingCheckingResult MandatoryFieldsFillingCheckingResult { get; set; }
      /// <summary>
      /// The object passed to the authentication service. Its form is set at construction and its
      /// statuses are set by bindings.
      /// </summary>
      [Reactive] public FormStatusChangeOperationContext FormStatusChangeOperationContext { get; set; }
    }

    /// <summary>
    /// Unknown is the first member, so it is the default until a real level is computed.
    /// </summary>
    private enum MandatoryFieldsFillingCheckingLevel
    {
      /// <summary>
      /// Still being computed. Save stays disabled and the checking message is shown.
      /// </summary>
      Unknown,
      /// <summary>
      /// No mandatory-field check applies to this transition.
      /// </summary>
      DontCare,
      /// <summary>
      /// Unfilled fields produce a warning but do not block saving.
      /// </summary>
      Warning,
      /// <summary>
      /// Unfilled fields block saving until every required field is filled.
      /// </summary>
      Error
    }

    /// <summary>
    /// Outcome of comparing the required templates with the latest field histories.
    /// </summary>
    private enum MandatoryFieldsFillingCheckingResult
    {
      /// <summary>
      /// Not evaluated yet, or there were no templates to evaluate.
      /// </summary>
      Unknown,
      /// <summary>
      /// Every required field has a filled value.
      /// </summary>
      Passed,
      /// <summary>
      /// At least one required field is missing or empty.
      /// </summary>
      Failed
    }
  }
}
