/*
 * Drives one form's viewer screen: it builds commands for modals, back navigation, subscribing,
 * sharing, auto-filling and NFC or QR scanning, and binds status label, comment count and
 * completion percentage. The constructor only wires commands and subjects, and live data
 * subscriptions start in OnFirstActivation. Shared subjects connect the parts: the latest status
 * history feeds both the status label and an editability flag, and editability gates auto-fill and
 * is handed to field computation. The fill and scan commands suspend computation while fields are
 * written, then push one computation trigger. A child control view model, rebuilt on each mode
 * change, receives these same subjects and supplies the field wrappers the commands read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Permission.Form;
using Business.Contract.Model.Process;
using Business.Contract.Model.Subscriber;
using Business.Contract.Model.User;
using Business.Contract.Service.Form;
using Business.Contract.Service.ItemPercentageComplete;
using Business.Contract.Service.Permission.Form;
using Business.Contract.Service.Permission.PermissionContext;
using Business.Contract.Service.Process;
using Business.Contract.Service.Subscriber;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Manager;
using Presentation.Extension;
using Presentation.Extension.Entity.Form;
using Presentation.Extension.Helper.Permission;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.FormViewer.AutoFill;
using Presentation.ViewModel.FormViewer.Control;
using Presentation.ViewModel.FormViewer.History;
using Presentation.ViewModel.ItemAssign;
using Presentation.ViewModel.ItemShare;
using Presentation.ViewModel.ItemSubscribe;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Reference;
using Presentation.ViewModel.Picker;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using FormPermissionAction = Business.Contract.Model.Permission.Form.FormPermissionAction;

namespace Presentation.ViewModel.FormViewer
{
    /// <summary>
    /// Screen-level view model for one form context. Field wrappers come from
    /// FormViewerControlViewModel, so the links, auto-fill, NFC and QR commands rely on that
    /// property having been assigned. That happens in OnFirstActivation once a control mode other
    /// than None arrives.
    /// </summary>
    public class FormViewerViewModel : ContextualActivableBaseViewModel<IFormContext>
    {
        private readonly IUserManager _userManager;
        /// <summary>
        /// Builds the child control from the context, the mode, editability, the reload signal, the
        /// status history stream and the computation trigger observer. It is called again on every
        /// non-None mode change.
        /// </summary>
        private readonly Func<IFormContext, FormViewerControlMode, IObservable<bool>, IObservable<Unit>, IObservable<IFormStatusHistory>, IObserver<IComputationTrigger>, BaseFormViewerControlViewModel> _formViewerControlViewModelFactory;
        private readonly INavigationService _navigationService;
        private readonly IFormStatusService _formStatusService;
        private readonly IFormCommentService _formCommentService;
        private readonly IFormSubscriberService _formSubscriberService;
        private readonly IFormPermissionService _formPermissionService;
        private readonly IFormPercentageCompleteService _formPercentageCompleteService;
        private readonly IProcessService _processService;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly IFormViewerDelegate _formViewerDelegate;
        private readonly IFormQRCodeMappingDelegate _formFieldQRCodeMappingDelegate;
        private readonly IFormViewerComputationDelegate _formViewerComputationDelegate;
        private readonly IFormAutoFillService _formAutoFillService;
        private readonly IFormNFCTagMappingDelegate _formFieldNFCTagMappingDelegate;
        private readonly IFormViewerErrorHandler _formViewerErrorHandler;
        private readonly Func<IFormContext, IObserver<IFormStatusHistory>, FormViewerFormStatusHistoryViewModel> _formViewerFormStatusHistoryViewModelFactory;
        private readonly Func<IFormContext, FormViewerFormCommentHistoryViewModel> _formViewerFormCommentHistoryViewModelFactory;
        private readonly Func<IFormContext, ItemAssigneeHistoryViewModel> _itemAssigneeHistoryViewModelFactory;
        private readonly Func<IFormContext, ItemSubscriberListViewModel> _itemSubscriberListViewModelFactory;
        private readonly Func<IFormContext, ItemViewerListViewModel> _itemViewerListViewModelFactory;
        private readonly Func<IEnumerable<LinkFieldWrapper>, IProcess, LinkFieldListAndReferenceListViewModel> _linkFieldListAndReferenceListViewModelFactory;
        private readonly Func<IFormContext, FormHistoryViewModel> _formHistoryViewModelFactory;
        private readonly Func<FormFieldWrapper, LinkFieldWrapper> _linkFieldWrapperFactory;
        /// <summary>
        /// Optional. When it names a field template to focus on, OnFirstActivation sends that field
        /// to the control once the control reports that it is loaded.
        /// </summary>
        private readonly FormViewerOptions? _formViewerOptions;
        /// <summary>
        /// Global permission context narrowed to this form. It is disposed together with this view
        /// model and is passed to every permission query here.
        /// </summary>
        private readonly IConfigurableGlobalPermissionContext _permissionContext;
        /// <summary>
        /// Latest "form can be edited" value. It starts false, so auto-fill stays disabled until
        /// status and edit permission have both produced a value.
        /// </summary>
        private readonly ISubject<bool> _formIsEditableSubject;
        private readonly ReactiveCommand<Unit, Unit> _showFormStatusHistoryCommand;
        private readonly ReactiveCommand<Unit, Unit> _closeFormViewerCommand;
        private readonly ReactiveCommand<Unit, Unit> _showCommentHistoryCommand;
        private readonly ReactiveCommand<Unit, Unit> _showAssignFormCommand;
        private readonly ReactiveCommand<Unit, Unit> _showSubscribeFormCommand;
        private readonly ReactiveCommand<Unit, Unit> _subscribeFormCommand;
        private readonly ReactiveCommand<Unit, Unit> _showShareFormCommand;
        /// <summary>
        /// Read once at construction. The subscribe commands dereference it with the null-forgiving
        /// operator, so they rely on a user being logged in when the view model is built.
        /// </summary>
        private readonly IUser? _currentUser;
        private readonly ReactiveCommand<Unit, Unit> _showFormHistoryCommand;
        /// <summary>
        /// Latest status history. It is null until the service answers, and every consumer filters
        /// that null out.
        /// </summary>
        private readonly ISubject<IFormStatusHistory?> _formStatusHistorySubject;
        /// <summary>
        /// Receives statuses chosen in the status history modal. A terminal status closes the
        /// viewer.
        /// </summary>
        private readonly ISubject<IFormStatusHistory?> _formStatusHistorySetSubject;
        private readonly ReactiveCommand<Unit, Unit> _autoFillFormCommand;
        private readonly ReactiveCommand<Unit, Unit> _scanNFCTagCommand;
        private readonly ReactiveCommand<Unit, Unit> _scanQRCodeCommand;
        private readonly ReactiveCommand<Unit, Unit> _showLinksAndReferencesCommand;
        /// <summary>
        /// Emits each time the reload command runs. Its only listener is the control view model it
        /// is handed to.
        /// </summary>
        private readonly ISubject<Unit> _reloadFormViewerSubject;
        private readonly ReactiveCommand<Unit, Unit> _reloadFormViewerCommand;
        private readonly ReactiveCommand<FormViewerControlMode, Unit> _setFormViewerControlModeCommand;
        /// <summary>
        /// True while an auto-fill or scan command awaits its field writes, and reset to false when
        /// the command leaves its using block, including on failure.
        /// </summary>
        private readonly ISubject<bool> _suspendComputationSubject;
        /// <summary>
        /// Carries one trigger per fill or scan that changed fields. It is shared with the
        /// computation setup and with the control view model.
        /// </summary>
        private readonly ISubject<IComputationTrigger> _computationTriggerSubject;

        public FormViewerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            INavigationService navigationService,
            IFormStatusService formStatusService,
            IFormCommentService formCommentService,
            IFormSubscriberService formSubscriberService,
            IFormPermissionService formPermissionService,
            IFormPercentageCompleteService formPercentageCompleteService,
            IProcessService processService,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            IPermissionContextHelper permissionContextHelper,
            IFormViewerDelegate formViewerDelegate,
            IFormViewerComputationDelegate formViewerComputationDelegate,
            IFormAutoFillService formAutoFillService,
            IFormNFCTagMappingDelegate formFieldNFCTagMappingDelegate,
            IFormQRCodeMappingDelegate formFieldQRCodeMappingDelegate,
            IFormViewerErrorHandler formViewerErrorHandler,
            IUserManager userManager,
            Func<PickerViewModel.PickerOptions?, ReadOnlyObservableCollection<FormStatusOption>, PickerViewModel<FormStatusOption>> formStatusPickerViewModelFactory,
            Func<IFormContext, FormViewerControlMode, IObservable<bool>, IObservable<Unit>, IObservable<IFormStatusHistory>, IObserver<IComputationTrigger>, BaseFormViewerControlViewModel> formViewerControlViewModelFactory,
            Func<IFormContext, IObserver<IFormStatusHistory>, FormViewerFormStatusHistoryViewModel> formViewerFormStatusHistoryViewModelFactory,
            Func<IFormContext, FormViewerFormCommentHistoryViewModel> formViewerFormCommentHistoryViewModelFactory,
            Func<IFormContext, ItemAssigneeHistoryViewModel> itemAssigneeHistoryViewModelFactory,
            Func<IFormContext, ItemSubscriberListViewModel> itemSubscriberListViewModelFactory,
            Func<IFormContext, ItemViewerListViewModel> itemViewerListViewModelFactory,
            Func<FormFieldWrapper, LinkFieldWrapper> linkFieldWrapperFactory,
            Func<IEnumerable<LinkFieldWrapper>, IProcess, LinkFieldListAndReferenceListViewModel> linkFieldListAndReferenceListViewModelFactory,
            Func<IFormContext, FormHistoryViewModel> formHistoryViewModelFactory,
            FormViewerOptions? formViewerOptions = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formContext)
        {
            // Fails fast on the checked dependencies before any field, subject or subscription is
            // created.
            navigationService.AssertNotNull(nameof(navigationService));
            formStatusService.AssertNotNull(nameof(formStatusService));
            formCommentService.AssertNotNull(nameof(formCommentService));
            formPermissionService.AssertNotNull(nameof(formPermissionService));
            processService.AssertNotNull(nameof(processService));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            formViewerDelegate.AssertNotNull(nameof(formViewerDelegate));
            formAutoFillService.AssertNotNull(nameof(formAutoFillService));
            formViewerComputationDelegate.AssertNotNull(nameof(formViewerComputationDelegate));
            formFieldNFCTagMappingDelegate.AssertNotNull(nameof(formFieldNFCTagMappingDelegate));
            formFieldQRCodeMappingDelegate.AssertNotNull(nameof(formFieldQRCodeMappingDelegate));
            formViewerErrorHandler.AssertNotNull(nameof(formViewerErrorHandler));
            userManager.AssertNotNull(nameof(userManager));
            formStatusPickerViewModelFactory.AssertNotNull(nameof(formStatusPickerViewModelFactory));
            formViewerControlViewModelFactory.AssertNotNull(nameof(formViewerControlViewModelFactory));
            formViewerFormStatusHistoryViewModelFactory.AssertNotNull(nameof(formViewerFormStatusHistoryViewModelFactory));
            formViewerFormCommentHistoryViewModelFactory.AssertNotNull(nameof(formViewerFormCommentHistoryViewModelFactory));
            itemAssigneeHistoryViewModelFactory.AssertNotNull(nameof(itemAssigneeHistoryViewModelFactory));
            itemSubscriberListViewModelFactory.AssertNotNull(nameof(itemSubscriberListViewModelFactory));
            itemViewerListViewModelFactory.AssertNotNull(nameof(itemViewerListViewModelFactory));
            linkFieldListAndReferenceListViewModelFactory.AssertNotNull(nameof(linkFieldListAndReferenceListViewModelFactory));
            formHistoryViewModelFactory.AssertNotNull(nameof(formHistoryViewModelFactory));

            _navigationService = navigationService;
            _formStatusService = formStatusService;
            _formCommentService = formCommentService;
            _formSubscriberService = formSubscriberService;
            _formPermissionService = formPermissionService;
            _formPercentageCompleteService = formPercentageCompleteService;
            _processService = processService;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _permissionContextHelper = permissionContextHelper;
            _formViewerDelegate = formViewerDelegate;
            _formViewerComputationDelegate = formViewerComputationDelegate;
            _formAutoFillService = formAutoFillService;
            _formFieldNFCTagMappingDelegate = formFieldNFCTagMappingDelegate;
            _formFieldQRCodeMappingDelegate = formFieldQRCodeMappingDelegate;
            _formViewerErrorHandler = formViewerErrorHandler;
            _userManager = userManager;
            _formViewerControlViewModelFactory = formViewerControlViewModelFactory;
            _formViewerFormStatusHistoryViewModelFactory = formViewerFormStatusHistoryViewModelFactory;
            _formViewerFormCommentHistoryViewModelFactory = formViewerFormCommentHistoryViewModelFactory;
            _itemAssigneeHistoryViewModelFactory = itemAssigneeHistoryViewModelFactory;
            _itemSubscriberListViewModelFactory = itemSubscriberListViewModelFactory;
            _itemViewerListViewModelFactory = itemViewerListViewModelFactory;
            _linkFieldWrapperFactory = linkFieldWrapperFactory;
            _linkFieldListAndReferenceListViewModelFactory = linkFieldListAndReferenceListViewModelFactory;
            _formHistoryViewModelFactory = formHistoryViewModelFactory;
            _formViewerOptions = formViewerOptions;
            _currentUser = _userManager.LoggedInUser;
            // BehaviorSubject, so late subscribers get the current history immediately, such as a
            // control view model rebuilt after a mode change. The initial null is filtered out
            // downstream.
            _formStatusHistorySubject = new BehaviorSubject<IFormStatusHistory?>(null);
            // Plain Subject, because only statuses set after subscription matter. It drives
            // nothing but the close-on-terminal check below.
            _formStatusHistorySetSubject = new Subject<IFormStatusHistory?>();
            _reloadFormViewerSubject = new Subject<Unit>();
            _formIsEditableSubject = new BehaviorSubject<bool>(false);
            _suspendComputationSubject = new BehaviorSubject<bool>(false);
            _computationTriggerSubject = new Subject<IComputationTrigger>();

            // Read once, so the title does not follow later changes to the template.
            FormTitle = Context.Form.FormTemplate.Title;

            _permissionContext = _permissionContextHelper
                .GetCurrentContext()
                .WithFormContext(Context)
                .DisposeWith(Disposables);

            #region Commands

            // Hands the modal the set-subject as its observer, which links a status chosen there
            // to the terminal check further down.
            _showFormStatusHistoryCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Show form status history");
                await _navigationService.PresentModalAsync(() => _formViewerFormStatusHistoryViewModelFactory(Context, _formStatusHistorySetSubject));
            }).HandleException(this);
            // Back navigation only pops the current page; this command writes no form data.
            _closeFormViewerCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync();
            }).HandleException(this);

            _showLinksAndReferencesCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Show links and references");

                // Built before the await, so the list reflects the fields at the moment of
                // execution. Only fields whose template content type is Link are wrapped: a form
                // with five fields, two of them links, yields two wrappers.
                List<LinkFieldWrapper> linkFields = FormViewerControlViewModel.FormFieldWrappers
                    .Where(f => f.FormFieldTemplate.ContentType == FormFieldTemplateContentType.Link)
                    .Select(_linkFieldWrapperFactory)
                    .ToList();
                // The process is looked up from the form on every execution rather than cached.
                IProcessAggregate processAgg = await _processService.GetProcessFromFormAsync(Context.Form);
                await _navigationService.PresentModalAsync(() =>
                {
                    return _linkFieldListAndReferenceListViewModelFactory(linkFields, processAgg.Process);
                });
            }).HandleException(this);

            _showCommentHistoryCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Show form comment history");
                return _navigationService.PresentModalAsync(() => _formViewerFormCommentHistoryViewModelFactory(Context));
            }).HandleException(this);

            _showAssignFormCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Show form assignee history");
                return _navigationService.PresentModalAsync(() => _itemAssigneeHistoryViewModelFactory(Context));
            }).HandleException(this);

            // Manage-subscribers permission as an observable, wrapped in
            // DeferObservableSubscriptionToFirstActivation. It gates the subscriber list and,
            // inverted, self-subscription.
            IObservable<bool> allowSubscribeFormForOthers = DeferObservableSubscriptionToFirstActivation(() =>
            {
                return _formPermissionService.IsActionAllowed(FormPermissionAction.ManageSubscribers, _permissionContext);
            });
            // The button is disabled whenever the manage-subscribers observable emits false.
            _showSubscribeFormCommand = ReactiveCommand
                .CreateFromTask(
                    () =>
                    {
                        EventTracker.UserEvent("Show form subscribing");
                        return _navigationService.PresentModalAsync(() => _itemSubscriberListViewModelFactory(Context));
                    },
                    allowSubscribeFormForOthers)
                .HandleException(this);

            // Self-subscribe is offered only to users who cannot manage subscribers and are not
            // yet subscribed.
            IObservable<bool> selfSubscribeAllowed = DeferObservableSubscriptionToFirstActivation
            (
                () =>
                {
                    // Emits true when the current user's id appears in the form's subscriber list,
                    // and re-evaluates on every list change.
                    IObservable<bool> notCurrentUserIsAlreadySubscribed = _formSubscriberService
                        .ObserveSubscribers(Context.Form)
                        .Select(subs => subs.Any(x => x.User.Id == _currentUser!.Id));

                    // Worked cases: permission true gives false whatever the list holds;
                    // permission false with the user listed gives false; permission false with the
                    // user not listed gives true. CombineLatest emits nothing until both sources
                    // have produced a value.
                    return allowSubscribeFormForOthers
                        .CombineLatest(
                            notCurrentUserIsAlreadySubscribed,
                            (a, b) => !a && !b);
                }
            );

            _subscribeFormCommand = ReactiveCommand
                .CreateFromTask(
                    async () =>
                    {
                        EventTracker.UserEvent("Subscribe form with self");

                        // Only the button with id "ok" proceeds. A dialog closed without a button
                        // (ButtonClicked null) or any other button does nothing.
                        var dialogResult = await _dialogService.ShowAsync(_dialogConfigurationFactory.CreateConfirmationDialog(Strings.FormViewerSubscribeFormConfirmationMessage, null));
                        if (dialogResult.ButtonClicked?.Id == "ok")
                        {
                            // Sends the current user as the only new subscriber.
                            await _formSubscriberService.AddSubscribersAsync(Context.Form, new SubscriberUpdateInfo
                            {
                                NewSubscribers = new[] { _currentUser! },
                            });
                        }
                    },
                    selfSubscribeAllowed)
                .HandleException(this);

            // Sharing is gated by the same ManageSubscribers action as the subscriber list,
            // through a separate deferred observable.
            IObservable<bool> allowShareForms = DeferObservableSubscriptionToFirstActivation(() =>
            {
                return _formPermissionService.IsActionAllowed(FormPermissionAction.ManageSubscribers, _permissionContext);
            });

            _showShareFormCommand = ReactiveCommand
                .CreateFromTask(
                    () =>
                    {
                        EventTracker.UserEvent("Show form sharing");
                        return _navigationService.PresentModalAsync(() => _itemViewerListViewModelFactory(Context));
                    },
                    allowShareForms
                )
                .HandleException(this);

            // Has no canExecute, so form history is always available.
            _showFormHistoryCommand = ReactiveCommand.CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Show form history");
                    return _navigationService.PresentModalAsync(() => _formHistoryViewModelFactory(Context));
                })
                .HandleException(this);

            // Observed on the main thread because canExecute drives button state. It follows the
            // editability subject, including its initial false.
            IObservable<bool> autoFillFormCommandCanExecute = _formIsEditableSubject.ObserveOn(SchedulerProvider.MainThreadScheduler);
            _autoFillFormCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Autofill form");

                // The disposable is created before computation is suspended and is disposed by the
                // using block. The flag therefore returns to false even if the process lookup or
                // the auto-fill throws.
                IDisposable suspendComputation = Disposable.Create(() => _suspendComputationSubject.OnNext(false));
                _suspendComputationSubject.OnNext(true);
                IEnumerable<FormFieldWrapper> autoFilledFields;
                using (suspendComputation)
                {
                    IProcessAggregate processAgg = await _processService.GetProcessFromFormAsync(Context.Form);
                    autoFilledFields = await _formAutoFillService.AutoFillFieldsAsync(processAgg.Process, Context.Form, FormViewerControlViewModel.FormFieldWrappers);
                }

                // Computation is triggered once for the whole batch, after suspension has ended.
                // For example, three filled fields yield one trigger carrying all three.
                if (autoFilledFields.Any())
                {
                    Logger.Info("Triggering computation as some fields have been autofilled");
                    _computationTriggerSubject.OnNext(FieldValueChangeComputationTrigger.Create(autoFilledFields));
                }
                else
                {
                    Logger.Debug("No field have been autofilled");
                }
            }, canExecute: autoFillFormCommandCanExecute).HandleException(this);

            // Enabled only while the NFC mapping delegate reports mapping as enabled for this
            // form.
            IObservable<bool> scanNFCTagCommandCanExecute = DeferObservableSubscriptionToFirstActivation(() => _formFieldNFCTagMappingDelegate.IsNFCTagMappingEnabled(Context.Form));
            _scanNFCTagCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Scan NFC tag");

                // Same suspend and resume pattern as auto-fill: false is published on leaving the
                // using block, even on an exception.
                IDisposable suspendComputation = Disposable.Create(() => _suspendComputationSubject.OnNext(false));
                _suspendComputationSubject.OnNext(true);
                IEnumerable<FormFieldWrapper> autoFilledFields;
                using (suspendComputation)
                {
                    autoFilledFields = await _formFieldNFCTagMappingDelegate.ScanAndMapValueAsync(
                        Context.Form, 
                        FormViewerControlViewModel.FormFieldWrappers
                    );
                }

                // An empty result only logs and sends no trigger.
                if (autoFilledFields.Any())
                {
                    Logger.Info("Triggering computation as some fields have been autofilled");
                    _computationTriggerSubject.OnNext(FieldValueChangeComputationTrigger.Create(autoFilledFields));
                }
                else
                {
                    Logger.Debug("No field have been autofilled");
                }
            }, canExecute: scanNFCTagCommandCanExecute).HandleException(this);

            // QR scanning mirrors the NFC flow, gated by the QR mapping delegate for this form.
            IObservable<bool> scanQRCodeCommandCanExecute = DeferObservableSubscriptionToFirstActivation(() => _formFieldQRCodeMappingDelegate.IsQRCodeMappingEnabled(Context.Form));
            _scanQRCodeCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Scan QRCode");

                IDisposable suspendComputation = Disposable.Create(() => _suspendComputationSubject.OnNext(false));
                _suspendComputationSubject.OnNext(true);
                IEnumerable<FormFieldWrapper> autoFilledFields;
                using (suspendComputation)
                {
                    autoFilledFields = await this._formFieldQRCodeMappingDelegate.ScanAndMapValueAsync(
                        Context.Form,
                        FormViewerControlViewModel.FormFieldWrappers
                    );
                }

                if (autoFilledFields.Any())
                {
                    Logger.Info("Triggering computation as some fields have been autofilled");
                    _computationTriggerSubject.OnNext(FieldValueChangeComputationTrigger.Create(autoFilledFields));
                }
                else
                {
                    Logger.Debug("No field have been autofilled");
                }
            }, canExecute: scanQRCodeCommandCanExecute).HandleException(this);

            // Has no canExecute, so it is always executable. It does not write
            // FormViewerControlMode itself. That property is set only by the GetControlSettings
            // binding in OnFirstActivation, so a new mode appears only when that stream emits it.
            _setFormViewerControlModeCommand = ReactiveCommand.Create<FormViewerControlMode>(mode =>
            {
                EventTracker.UserEvent($"Setting FormViewer control mode to: {mode}");
                // Context?.Form passes null to the delegate when the context is null instead of
                // throwing here.
                _formViewerDelegate.TryChangeControlMode(Context?.Form, mode);
            });

            #endregion
            // Subscribed in the constructor, not on activation, so statuses set in the modal are
            // handled from the start. Terminal statuses pop the viewer; others are ignored here.
            _formStatusHistorySetSubject
                .SubscribeWithExceptionHandling(this, async formStatusHistory =>
                    {
                        if (formStatusHistory.FormStatus.IsTerminal)
                        {
                            Logger.Info("Close form viewer due to form status changed to IsTerminal.");
                            await _navigationService.PopNavigationStackAsync();
                        }
                    })
                .DisposeWith(Disposables);

            // WhenAnyObservable follows whichever control view model is current, so rendering
            // errors from a rebuilt control still reach the error handler.
            this.WhenAnyObservable(x => x.FormViewerControlViewModel.RenderingExceptionObservable)
                .Subscribe(ex =>
                {
                    _formViewerErrorHandler.HandleRenderingException(this, ex);
                }).DisposeWith(Disposables);

            // Only emits on the reload subject; this class performs no reloading itself.
            _reloadFormViewerCommand = ReactiveCommand.Create(() =>
            {
                EventTracker.UserEvent("Reloading FormViewer");
                _reloadFormViewerSubject.OnNext(Unit.Default);
            });
        }

        #region ViewModel properties

        /// <summary>
        /// Starts as StatusLabel.Loading on activation, then shows the latest status title and
        /// color.
        /// </summary>
        [Reactive]
        public StatusLabel CurrentFormStatusLabel { get; private set; }

        public string FormTitle { get; }

        /// <summary>
        /// Bound from the comment service on the main thread after first activation.
        /// </summary>
        [Reactive]
        public int CommentCount { get; private set; }

        /// <summary>
        /// Stays None until control settings arrive. None never creates a control view model.
        /// </summary>
        [Reactive]
        public FormViewerControlMode FormViewerControlMode { get; private set; }

        /// <summary>
        /// Replaced on every non-None mode change. The previous instance is disposed through the
        /// SerialDisposable in OnFirstActivation.
        /// </summary>
        [Reactive]
        public BaseFormViewerControlViewModel FormViewerControlViewModel { get; private set; }

        /// <summary>
        /// Holds the latest value from the percentage service and is unset until its first
        /// emission.
        /// </summary>
        [Reactive]
        public double? PercentageComplete { get; private set; }

        /// <summary>
        /// True from activation until the first percentage value arrives, then false from then on.
        /// </summary>
        [Reactive]
        public bool PercentageCompleteIsLoading { get; private set; }

        /// <summary>
        /// Internal setter: this class never writes it, so it changes only from elsewhere in the
        /// assembly.
        /// </summary>
        [Reactive]
        public InformativeMessage? WarningMessage { get; internal set; }

        #endregion

        #region Commands

        /// <summary>
        /// Read-only exposure of the commands built in the constructor.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ShowFormStatusHistoryCommand => _showFormStatusHistoryCommand;
        public ReactiveCommand<Unit, Unit> CloseFormViewerCommand => _closeFormViewerCommand;
        public ReactiveCommand<Unit, Unit> ShowLinksAndReferencesCommand => _showLinksAndReferencesCommand;
        public ReactiveCommand<Unit, Unit> ShowCommentHistoryCommand => _showCommentHistoryCommand;
        public ReactiveCommand<Unit, Unit> ShowAssignFormCommand => _showAssignFormCommand;
        public ReactiveCommand<Unit, Unit> ShowSubscribeFormCommand => _showSubscribeFormCommand;
        public ReactiveCommand<Unit, Unit> SubscribeFormCommand => _subscribeFormCommand;
        public ReactiveCommand<Unit, Unit> ShowShareFormCommand => _showShareFormCommand;
        public ReactiveCommand<Unit, Unit> ShowFormHistoryCommand => _showFormHistoryCommand;
        public ReactiveCommand<Unit, Unit> AutoFillFormCommand => _autoFillFormCommand;
        public ReactiveCommand<Unit, Unit> ScanNFCTagCommand => _scanNFCTagCommand;
        public ReactiveCommand<Unit, Unit> ScanQrCodeCommand => _scanQRCodeCommand;
        public ReactiveCommand<Unit, Unit> ReloadFormViewerCommand => _reloadFormViewerCommand;
        public ReactiveCommand<FormViewerControlMode, Unit> SetFormViewerControlModeCommand => _setFormViewerControlModeCommand;

        #endregion

        /// <summary>
        /// Starts every live subscription and adds each to Disposables, so all of them end with the
        /// view model. The subjects already exist from the constructor, and the BehaviorSubjects
        /// replay their latest value to each new subscriber.
        /// </summary>
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Pipes the service's latest status history into the shared subject, replacing its
            // initial null.
            _formStatusService
                .ObserveLatestFormStatusHistory(Context.Form)
                .Subscribe(_formStatusHistorySubject)
                .DisposeWith(Disposables);


            // Editable only when the status is not terminal and Edit is allowed: an open status
            // with Edit allowed gives true, while a terminal status or denied Edit gives false.
            // Null entries are dropped first, so the initial null never reaches CombineLatest.
            _formStatusHistorySubject
                .Where(s => s != null)
                .Select(h => !h.FormStatus.IsTerminal)
                .CombineLatest(
                    _formPermissionService.IsActionAllowed(FormPermissionAction.Edit, _permissionContext),
                    (openedForEdit, editAllowed) => openedForEdit && editAllowed
                )
                .Subscribe(_formIsEditableSubject)
                .DisposeWith(Disposables);

            // Computation receives editability, the suspend flag and the trigger stream, and the
            // returned disposable tears it down with the view model. The last argument is passed
            // as null.
            _formViewerComputationDelegate.SetupFieldComputation(
                    Context.Form,
                    _formIsEditableSubject, 
                    _suspendComputationSubject,
                    _computationTriggerSubject,
                    null
                )
                .DisposeWith(Disposables);

            // The mode comes only from the delegate's control settings and is bound on the main
            // thread.
            _formViewerDelegate
                .GetControlSettings(Context.Form)
                .Select(s => s.ControlMode)
                .BindTo(this, t => t.FormViewerControlMode, this.SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);

            // Holds the current control view model. Assigning a new one disposes the old one, and
            // disposing Disposables disposes the last one.
            var controlSerialDisposable = new SerialDisposable()
                .DisposeWith(Disposables);

            this.WhenAnyValue(x => x.FormViewerControlMode)
                .Where(x => x != FormViewerControlMode.None)
                .Subscribe(controlMode =>
                {
                    // Each non-None mode creates a fresh control wired to the same shared
                    // subjects, so status, editability, reload and triggers carry over across
                    // rebuilds.
                    FormViewerControlViewModel = _formViewerControlViewModelFactory(Context, FormViewerControlMode, _formIsEditableSubject, _reloadFormViewerSubject, _formStatusHistorySubject, _computationTriggerSubject);
                    controlSerialDisposable.Disposable = FormViewerControlViewModel;
                })
                .DisposeWith(Disposables);

            // Focus handling applies only when options were supplied and name a field.
            if (_formViewerOptions is { } options)
            {
                if (options.FormFieldTemplateToFocusOn is { } fieldToFocusOn)
                {
                    Logger.Debug($"Will focus on field {fieldToFocusOn.ToLogString()}");

#pragma warning disable CA2000 // Dispose objects before losing scope - Not needed will as Disposables.DisposeWith() will do it for us
                    // If the mode changes before the first control loads, Switch discards that
                    // control's load state, so focus goes to whichever control first reports
                    // loaded.
                    this
                        // Listen for changes to FormViewerControlViewModel property
                        .WhenAnyValue(x => x.FormViewerControlViewModel)
                        .Where(x => x != null)
                        // Switch to the latest observable (of type IObservable<bool>) derived from it
                        // This observable tells us if the associated form viewer control is loaded
                        .Select(vm => vm.WhenAnyValue(x => x.ControlIsLoaded))
                        .Switch()
                        .Where(x => x)
                        // We unsubscribe immediately after we got the first "true"
                        .Take(1)
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .Subscribe(_ =>
                        {
                            Logger.Debug($"Focus on field {fieldToFocusOn.ToLogString()}");
                            // Reads the property at emission time, after the hop to the main
                            // thread. That is the control that just reported loaded unless it was
                            // replaced in between.
                            FormViewerControlViewModel.FieldToFocusOnObserver.OnNext(fieldToFocusOn);
                        })
                        .DisposeWith(Disposables);
#pragma warning restore CA2000 // Dispose objects before losing scope
                }
            }

            // StartWith shows Loading until the first non-null history, then each status's title
            // and color.
            this._formStatusHistorySubject
                .Where(h => h != null)
                .Select(x => new StatusLabel(x.FormStatus.Title, x.FormStatus.Color))
                .StartWith(StatusLabel.Loading)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.CurrentFormStatusLabel)
                .DisposeWith(Disposables);

            // Set before subscribing, so the loading state shows until the service first emits.
            PercentageCompleteIsLoading = true;
            _formPercentageCompleteService.ObservePercentageComplete(Context.Form)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(percentageComplete =>
                {
                    PercentageCompleteIsLoading = false;
                    PercentageComplete = percentageComplete;
                })
                .DisposeWith(Disposables);

            // The comment count is moved to the main thread before binding, like the other bound
            // values.
            this._formCommentService.ObserveCommentCount(Context.Form)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.CommentCount)
                .DisposeWith(Disposables);
        }
    }
}
