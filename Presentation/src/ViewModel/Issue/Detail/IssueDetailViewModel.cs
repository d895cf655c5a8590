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
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Permission.Issue;
using Business.Contract.Service.Issue;
using Business.Contract.Service.ItemPercentageComplete;
using Business.Contract.Service.Permission;
using Business.Contract.Service.Permission.Issue;
using Business.Contract.Service.Permission.PermissionContext;
using Business.Contract.Service.Subscriber;
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.Deleter;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Helper.Issue;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Item.Detail;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Extension;
using Presentation.Extension.Entity.Issue;
using Presentation.Extension.Helper.Permission;
using Presentation.Icon;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Issue.Detail.Field;
using Presentation.ViewModel.Issue.History;
using Presentation.ViewModel.ItemAssign;
using Presentation.ViewModel.ItemController;
using Presentation.ViewModel.ItemShare;
using Presentation.ViewModel.ItemSubscribe;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Reference;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.Resources.i18n;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using DynamicData;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;

namespace Presentation.ViewModel.Issue.Detail
{
    /// <summary>
    /// Context, Disposables, Logger, EventTracker, SchedulerProvider, OnFirstActivation,
    /// WhenActivated and DeferObservableSubscriptionToFirstActivation come from the contextual base
    /// class. Context.Issue is the issue this screen shows.
    /// </summary>
    public class IssueDetailViewModel : ContextualActivableBaseViewModel<IIssueContext>
    {
        #region Private Classes

        /// <summary>
        /// This container holds the latest status apart from the view model's own public reactive
        /// properties. Commands and bindings observe it through WhenAnyValue.
        /// </summary>
        private class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            /// <summary>
            /// Stays null until the first status history arrives, and is set back to null when the
            /// history is null. The edit, status-command and change-status rules all treat null as
            /// a non-terminal status.
            /// </summary>
            [Reactive] public IIssueStatus? LatestIssueStatus { get; set; }
        }
        
        #endregion
        
        #region Helper Types

        /// <summary>
        /// These options decide whether this screen may redirect to the full plan viewer and
        /// whether it may embed a plan viewer preview.
        /// </summary>
        public struct IssueDetailOptions
        {
            /// <summary>
            /// Same as From() with both defaults, so redirection is off and display is on.
            /// </summary>
            public static IssueDetailOptions Default()
            {
                return From();
            }

            /// <summary>
            /// Both flags have defaults, so callers pass only what they change. For example,
            /// From(true) allows redirection and keeps display allowed, and
            /// From(allowPlanViewerDisplay: false) turns off the preview and both load and unload
            /// commands.
            /// </summary>
            public static IssueDetailOptions From(bool allowRedirectionToPlanViewer = false, bool allowPlanViewerDisplay = true)
            {
                return new IssueDetailOptions(allowRedirectionToPlanViewer, allowPlanViewerDisplay);
            }
            
            /// <summary>
            /// Being a struct, the type still has the implicit zero value
            /// default(IssueDetailOptions), in which both flags are false. That differs from
            /// Default(), which allows display.
            /// </summary>
            private IssueDetailOptions(bool allowRedirectionToPlanViewer, bool allowPlanViewerDisplay)
            {
                AllowRedirectionToPlanViewer = allowRedirectionToPlanViewer;
                AllowPlanViewerDisplay = allowPlanViewerDisplay;
            }
            
            /// <summary>
            /// Passed as a constant to ShowOnPlanViewerCommand, so that command's enabled state
            /// never changes for a given screen.
            /// </summary>
            public bool AllowRedirectionToPlanViewer { get; }
            /// <summary>
            /// Feeds CanShowPlanViewer and short-circuits the load and unload rules to false when
            /// it is off.
            /// </summary>
            public bool AllowPlanViewerDisplay { get; }
        }

        #endregion
        
        #region Private Members
        
        /// <summary>
        /// Arguments are the comment, then the selection, reply and edit observers. InitComments
        /// passes the three subjects of this class, so each comment view model reports user actions
        /// back here.
        /// </summary>
        private readonly Func<IIssueComment, IObserver<IIssueComment>, IObserver<IssueCommentViewModel>, IObserver<IssueCommentViewModel>, IssueCommentViewModel> _issueCommentViewModelFactory;
        /// <summary>
        /// The optional comment is null for Create mode and is the target comment for Reply and
        /// Edit modes.
        /// </summary>
        private readonly Func<IIssueContext, AddIssueCommentViewModel.AddIssueCommentMode, IssueCommentViewModel?, AddIssueCommentViewModel> _addIssueCommentViewModelFactory;
        private readonly Func<IIssueContext, AddIssueStatusViewModel> _addIssueStatusViewModelFactory;
        private readonly Func<IIssueContext, ItemAssigneeHistoryViewModel> _issueAssigneeHistoryViewModelFactory;
        private readonly Func<IIssueContext,ItemViewerListViewModel> _itemViewerListViewModelFactory;
        private readonly Func<IIssueContext,ItemSubscriberListViewModel> _itemSubscriberListViewModelFactory;
        /// <summary>
        /// The options come from IssueEditViewModel.IssueEditOptions.From. The edit command passes
        /// Edit mode alone, and the change-status fallback passes two extra flags.
        /// </summary>
        private readonly Func<IIssueContext, IssueEditViewModel.IssueEditOptions?, IssueEditViewModel> _editIssueViewModelFactory;
        private readonly IIssueDetailViewModelDelegate _issueDetailViewModelDelegate;
        /// <summary>
        /// The last argument is a bool stream per wrapper. The links command always supplies a
        /// constant false.
        /// </summary>
        private readonly Func<IIssue, IIssueFieldTemplate, IObservable<IIssueFieldHistory?>, IObservable<bool>, LinkFieldWrapper> _linkFieldWrapperFactory;
        private readonly Func<IEnumerable<LinkFieldWrapper>, IIssue, LinkFieldListAndReferenceListViewModel> _linkFieldListAndReferenceListViewModelFactory;
        private readonly Func<IIssueContext, ItemControllerHistoryViewModel> _itemControllerHistoryViewModelFactory;
        private readonly Func<IIssueContext, IssueChronologicalHistoryViewModel> _issueChronologicalHistoryViewModelFactory;
        private readonly Func<IIssueContext, IssueHistoryViewModel> _issueHistoryViewModelFactory;
        private readonly Func<IIssueContext, PlanViewerControlViewModel> _planViewerControlViewModelFactory;
        
        private readonly IssueDetailOptions _options;
        private readonly INavigationService _navigationService;
        private readonly IPlanViewerRedirectionService _planViewerRedirectionService;
        private readonly IIssueStatusService _issueStatusService;
        private readonly IIssueCommentService _issueCommentService;
        private readonly IIssueFieldService _issueFieldService;
        private readonly IIssuePercentageCompleteService _issuePercentageCompleteService;
        private readonly IIssueHeaderDisplayFieldTemplateHelper _issueHeaderDisplayFieldTemplateHelper;
        private readonly IIssueSubscriberService _issueSubscriberService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly IIssuePermissionService _issuePermissionService;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly IUserManager _userManager;
        private readonly IEntityDeleter<IIssue> _issueDeleter;
        private readonly IItemDetailDisplaySettingsService _itemDetailDisplaySettingsService;

        /// <summary>
        /// Built by InitDetailFields on the first read of IssueDetailFields.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<BaseIssueDetailFieldViewModel>> _lazyIssueDetailFields;
        /// <summary>
        /// Built by InitComments on the first read of Comments. Reply or selection events need that
        /// list to exist before they can resolve anything.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<IssueCommentViewModel>> _lazyComments;
        private readonly Lazy<IssueChronologicalHistoryViewModel> _lazyIssueChronologicalHistoryViewModel;

        /// <summary>
        /// Outward selection stream behind SelectedCommentObservable, fed only by the pipeline on
        /// _selectedCommentObserver.
        /// </summary>
        private readonly Subject<IssueCommentViewModel> _selectedCommentSubject;
        /// <summary>
        /// Given to each comment view model as its selection observer. It carries service comments,
        /// which are mapped back to view models by id.
        /// </summary>
        private readonly Subject<IIssueComment> _selectedCommentObserver;
        /// <summary>
        /// Given to each comment view model as its reply observer. Every non-null push opens the
        /// add-comment modal in Reply mode.
        /// </summary>
        private readonly Subject<IssueCommentViewModel> _replyToCommentObserver;
        private readonly Subject<IssueCommentViewModel> _editCommentObserver;
        
        /// <summary>
        /// Holds LatestIssueStatus. The activation binding writes it, and the edit rule and
        /// change-status command read it.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        private readonly ReactiveCommand<Unit, Unit> _editIssueCommand;
        /// <summary>
        /// Produces a bool rather than Unit so subscribers can tell a finished delete from a
        /// declined or failed one.
        /// </summary>
        private readonly ReactiveCommand<Unit, bool> _deleteIssueCommand;
        private readonly ReactiveCommand<Unit, Unit> _changeStatusCommand;
        private readonly ReactiveCommand<Unit, Unit> _addCommentCommand;
        private readonly ReactiveCommand<Unit, Unit> _showAssigneeHistoryCommand;
        private readonly ReactiveCommand<Unit, Unit> _showSubscribeIssueCommand;
        private readonly ReactiveCommand<Unit, Unit> _subscribeIssueCommand;
        private readonly ReactiveCommand<Unit, Unit> _showShareIssueCommand;
        private readonly ReactiveCommand<Unit, Unit> _showLinksAndReferencesCommand;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        private readonly ReactiveCommand<Unit, Unit> _showControllerHistoryCommand;
        private readonly ReactiveCommand<Unit, Unit> _showOnPlanViewerCommand;
        private readonly ReactiveCommand<Unit, Unit> _showHistoryCommand;
        private readonly ReactiveCommand<Unit, Unit> _loadPlanViewerCommand;
        private readonly ReactiveCommand<Unit, Unit> _unloadPlanViewerCommand;
        
        #endregion
        
        /// <summary>
        /// The order of steps matters. The comment subjects exist before any lazy collection can be
        /// built, because InitComments hands them to every comment view model. The permission
        /// context and observables are created before the commands that use them as canExecute. The
        /// display settings lookup blocks this constructor until it completes.
        /// </summary>
        public IssueDetailViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueContext issueContext,
            INavigationService navigationService,
            IPlanViewerRedirectionService planViewerRedirectionService,
            IIssueStatusService issueStatusService,
            IIssueCommentService issueCommentService,
            IIssueFieldService issueFieldService,
            IIssuePercentageCompleteService issuePercentageCompleteService,
            IIssueHeaderDisplayFieldTemplateHelper issueHeaderDisplayFieldTemplateHelper,
            IIssueSubscriberService issueSubscriberService,
            IPermissionContextHelper permissionContextHelper,
            IIssuePermissionService issuePermissionService,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            IUserManager userManager,
            IEntityDeleter<IIssue> issueDeleter,
            IItemDetailDisplaySettingsService itemDetailDisplaySettingsService, 
            Func<IIssueComment, IObserver<IIssueComment>, IObserver<IssueCommentViewModel>, IObserver<IssueCommentViewModel>, IssueCommentViewModel> issueCommentViewModelFactory,
            Func<IIssueContext, AddIssueCommentViewModel.AddIssueCommentMode, IssueCommentViewModel?, AddIssueCommentViewModel> addIssueCommentViewModelFactory,
            Func<IIssueContext, AddIssueStatusViewModel> addIssueStatusViewModelFactory,
            Func<IIssueContext, IssueChronologicalHistoryViewModel> issueChronologicalHistoryViewModelFactory,
            Func<IIssueContext, ItemAssigneeHistoryViewModel> issueAssigneeHistoryViewModelFactory,
            Func<IIssueContext, ItemViewerListViewModel> itemViewerListViewModelFactory, 
            Func<IIssueContext, ItemSubscriberListViewModel> itemSubscriberListViewModelFactory, 
            Func<IIssueContext, IssueEditViewModel.IssueEditOptions?, IssueEditViewModel> editIssueViewModelFactory, 
            IIssueDetailViewModelDelegate issueDetailViewModelDelegate, 
            Func<IIssue, IIssueFieldTemplate, IObservable<IIssueFieldHistory?>, IObservable<bool>, LinkFieldWrapper> linkFieldWrapperFactory,
            Func<IEnumerable<LinkFieldWrapper>, IIssue, LinkFieldListAndReferenceListViewModel> linkFieldListAndReferenceListViewModelFactory,
            Func<IIssueContext, ItemControllerHistoryViewModel> itemControllerHistoryViewModelFactory,
            Func<IIssueContext, IssueHistoryViewModel> issueHistoryViewModelFactory,
            Func<IIssueContext, PlanViewerControlViewModel> planViewerControlViewModelFactory,
            IssueDetailOptions? options = null
        ) : base(
            logger, schedulerProvider, eventTracker, errorTracker, issueContext
        )
        {
            // Each factory and service is checked with AssertNotNull under its parameter name
            // before it is stored.
            _issueCommentViewModelFactory = issueCommentViewModelFactory.AssertNotNull(nameof(issueCommentViewModelFactory));
            _addIssueCommentViewModelFactory = addIssueCommentViewModelFactory.AssertNotNull(nameof(addIssueCommentViewModelFactory));
            _addIssueStatusViewModelFactory = addIssueStatusViewModelFactory.AssertNotNull(nameof(addIssueStatusViewModelFactory));
            _issueAssigneeHistoryViewModelFactory = issueAssigneeHistoryViewModelFactory.AssertNotNull(nameof(issueAssigneeHistoryViewModelFactory));
            _itemViewerListViewModelFactory = itemViewerListViewModelFactory.AssertNotNull(nameof(itemViewerListViewModelFactory));
            _itemSubscriberListViewModelFactory = itemSubscriberListViewModelFactory.AssertNotNull(nameof(itemSubscriberListViewModelFactory));
            _editIssueViewModelFactory = editIssueViewModelFactory.AssertNotNull(nameof(editIssueViewModelFactory));
            _issueDetailViewModelDelegate = issueDetailViewModelDelegate.AssertNotNull(nameof(issueDetailViewModelDelegate));
            _linkFieldWrapperFactory = linkFieldWrapperFactory.AssertNotNull(nameof(linkFieldWrapperFactory));
            _linkFieldListAndReferenceListViewModelFactory = linkFieldListAndReferenceListViewModelFactory.AssertNotNull(nameof(linkFieldListAndReferenceListViewModelFactory));
            _itemControllerHistoryViewModelFactory = itemControllerHistoryViewModelFactory.AssertNotNull(nameof(itemControllerHistoryViewModelFactory));
            _issueHistoryViewModelFactory = issueHistoryViewModelFactory.AssertNotNull(nameof(issueHistoryViewModelFactory));
            _planViewerControlViewModelFactory = planViewerControlViewModelFactory.AssertNotNull(nameof(planViewerControlViewModelFactory));
            _issueChronologicalHistoryViewModelFactory = issueChronologicalHistoryViewModelFactory.AssertNotNull(nameof(issueChronologicalHistoryViewModelFactory));
            
            // With no options, the defaults apply: no redirection to the plan viewer, and plan
            // viewer display allowed.
            _options = options ?? IssueDetailOptions.Default();
            _navigationService = navigationService.AssertNotNull(nameof(navigationService));
            _planViewerRedirectionService = planViewerRedirectionService.AssertNotNull(nameof(planViewerRedirectionService));
            _issueStatusService = issueStatusService.AssertNotNull(nameof(issueStatusService));
            _issueCommentService = issueCommentService.AssertNotNull(nameof(issueCommentService));
            _issueFieldService = issueFieldService.AssertNotNull(nameof(issueFieldService));
            _issuePercentageCompleteService = issuePercentageCompleteService.AssertNotNull(nameof(issuePercentageCompleteService));
            _issueHeaderDisplayFieldTemplateHelper = issueHeaderDisplayFieldTemplateHelper.AssertNotNull(nameof(issueHeaderDisplayFieldTemplateHelper));
            _issueSubscriberService = issueSubscriberService.AssertNotNull(nameof(issueSubscriberService));
            _permissionContextHelper = permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            _issuePermissionService = issuePermissionService.AssertNotNull(nameof(issuePermissionService));
            _dialogService = dialogService.AssertNotNull(nameof(dialogService));
            _dialogConfigurationFactory = dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            _snackbarMessageService = snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            _userManager = userManager.AssertNotNull(nameof(userManager));
            _issueDeleter = issueDeleter.AssertNotNull(nameof(issueDeleter));
            _itemDetailDisplaySettingsService = itemDetailDisplaySettingsService.AssertNotNull(nameof(itemDetailDisplaySettingsService));
            
            // Created before the selection pipeline below subscribes it as the target of
            // _selectedCommentObserver.
            _selectedCommentSubject = new Subject<IssueCommentViewModel>();

            // Must exist before any WhenAnyValue on _propertyIsolationContainer, which the edit
            // rule uses later in this constructor.
            _propertyIsolationContainer = new PropertyIsolationContainer();

            // Copied once, so later changes to the issue's coordinates do not reach this property.
            Coordinates = Context.Issue.Coordinates;

            _selectedCommentSubject.DisposeWith(Disposables);
            // Created after _selectedCommentSubject so the pipeline can subscribe into it straight
            // away.
            _selectedCommentObserver = new Subject<IIssueComment>();
            // The service comment is mapped to its view model by id. If no loaded comment matches,
            // null is pushed to selection subscribers.
            _selectedCommentObserver
                .Where(issueComment => issueComment != null!)
                .Select(issueComment => Comments.FirstOrDefault(c => c.IssueComment.Id == issueComment.Id)!)
                .Subscribe(_selectedCommentSubject);

            // The reply pipeline lives for the object's lifetime. The modal's factory runs inside
            // the navigation service with the current Context and the chosen comment.
            _replyToCommentObserver = new Subject<IssueCommentViewModel>();
            _replyToCommentObserver
                .Where(issueComment => issueComment != null!)
                .Subscribe(comment =>
                {
                    _navigationService.PresentModalAsync(() => _addIssueCommentViewModelFactory(Context, AddIssueCommentViewModel.AddIssueCommentMode.Reply, comment), true);
                });

            // Same as the reply path but in Edit mode, so the add-comment screen receives the
            // existing comment to change.
            _editCommentObserver = new Subject<IssueCommentViewModel>();
            _editCommentObserver
                .Where(issueComment => issueComment != null!)
                .Subscribe(comment =>
                {
                    _navigationService.PresentModalAsync(() => _addIssueCommentViewModelFactory(Context, AddIssueCommentViewModel.AddIssueCommentMode.Edit, comment), true);
                })
                ;

            // Fields and comments are built on first access, so their service subscriptions start
            // only when a view reads them. They live until the screen's Disposables are released,
            // not per activation.
            _lazyIssueDetailFields = this.CreateLazyReadOnlyObservableCollection(InitDetailFields);

            // The same lazy pattern as the fields. Reading Comments triggers InitComments exactly
            // once, because the Lazy caches the collection.
            _lazyComments = this.CreateLazyReadOnlyObservableCollection(InitComments);

            // The chronological history view model is created on first read and disposed with the
            // screen.
            _lazyIssueChronologicalHistoryViewModel = new Lazy<IssueChronologicalHistoryViewModel>(() =>
                _issueChronologicalHistoryViewModelFactory(Context).DisposeWith(Disposables)
            );

            // The plan viewer is available only when the options allow it and the issue's display
            // template asks for a plan preview.
            CanShowPlanViewer = _options.AllowPlanViewerDisplay && Context.Issue.IssueTemplate.IssueDisplayTemplate.PlanViewerPreview;
            // This awaits the display settings at construction. Auto-load then depends on the
            // user's setting and on CanShowPlanViewer.
            WillShowPlanViewer = CanShowPlanViewer && _itemDetailDisplaySettingsService.GetSettingsAsync().GetAwaiter().GetResult().AutoLoadPlanViewerControl;

            // One permission context, scoped to this issue, is shared by every permission query
            // below and disposed with the screen.
            var permissionContext = _permissionContextHelper.GetCurrentContext().WithIssueContext(Context).DisposeWith(Disposables);
            // This is a single-value snapshot taken at construction. Both edit and delete use it,
            // so delete stays enabled only for issues that were local when the screen opened.
            var isNotSyncedIssueObservable = Observable.Return(!Context.Issue.ExistsOnServer);

            // Permission queries are deferred until the first activation, and until then the value
            // is false. Commands bound to them start disabled.
            var allowSubscribeIssueForOthers = this
                .DeferObservableSubscriptionToFirstActivation(() => _issuePermissionService.IsActionAllowed(IssuePermissionAction.SubscribeForOthers, permissionContext), false);
            
            // No canExecute is given, so the back command is always enabled. It logs the event and
            // then pops the navigation stack.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Back");
                    return _navigationService.PopNavigationStackAsync();
                })
                .HandleException(this);

            // Editing is always allowed for an issue not yet on the server. Otherwise it needs the
            // Update permission and a latest status that is not terminal. A missing status counts
            // as not terminal. Until first activation the command reports false.
            var allowEditObservable = this
                .DeferObservableSubscriptionToFirstActivation(() => Observable
                    .CombineLatest(isNotSyncedIssueObservable, _issuePermissionService.IsActionAllowed(IssuePermissionAction.Edit, permissionContext),
                        _propertyIsolationContainer
                            .WhenAnyValue(x => x.LatestIssueStatus)
                            .Select(s =>  s?.IsTerminal ?? false),
                        (isNew, canEdit, isTerminal) => isNew || (canEdit && !isTerminal)), false, SchedulerProvider.MainThreadScheduler);
            // This opens a prebuilt edit view model rather than a factory delegate. Example: for a
            // synced issue with Edit allowed and a terminal latest status, the rule gives false ||
            // (true && !true), which is false, so the command is disabled.
            _editIssueCommand = ReactiveCommand
                .CreateFromTask(() =>
                    {
                        EventTracker.UserEvent($"Edit {Context.Issue.ToLogString()}");
                        return _navigationService.PresentModalAsync(_editIssueViewModelFactory(Context, IssueEditViewModel.IssueEditOptions.From(IssueEditViewModel.Mode.Edit)));
                    },
                    allowEditObservable)
                .HandleException(this);

            // Its canExecute is the construction-time snapshot, so syncing the issue while the
            // screen is open does not disable it.
            _deleteIssueCommand = ReactiveCommand
                .CreateFromTask(async () =>
                    {
                        EventTracker.UserEvent($"Delete {Context.Issue.ToLogString()}");

                        // The screen is popped only when the deleter reports success. The boolean
                        // result lets callers tell a completed delete from a declined or failed
                        // one.
                        if (await _issueDeleter.TryDeleteAsync(Context.Issue))
                        {
                            await _navigationService.PopNavigationStackAsync();
                            return true;
                        }

                        return false;
                    },
                    isNotSyncedIssueObservable)
                .HandleException(this);
            
            // Always enabled. It opens the add-comment screen in Create mode with no target
            // comment.
            _addCommentCommand = ReactiveCommand.CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Add comment");
                    return _navigationService.PresentModalAsync(() =>
                        _addIssueCommentViewModelFactory(Context, AddIssueCommentViewModel.AddIssueCommentMode.Create, null));
                })
                .HandleException(this);
            
            // The operator precedence reads as (not terminal and ChangeStatus) or Close or
            // (terminal and Reopen). A null history counts as not terminal. Example: a terminal
            // status with ChangeStatus true and Close and Reopen false gives false. A non-terminal
            // status with only Close true gives true.
            var allowChangeStatusObservable = this
                .DeferObservableSubscriptionToFirstActivation(() =>
                    Observable
                        .CombineLatest(
                            _issuePermissionService.IsActionAllowed(IssuePermissionAction.ChangeStatus, permissionContext),
                            _issuePermissionService.IsActionAllowed(IssuePermissionAction.Close, permissionContext),
                            _issuePermissionService.IsActionAllowed(IssuePermissionAction.Reopen, permissionContext),
                            _issueStatusService.ObserveLatestIssueStatusHistory(Context.Issue),
                            (s1, s2, s3, h) => !(h?.IssueStatus.IsTerminal ?? false) && s1 || s2 || (h?.IssueStatus.IsTerminal ?? false) && s3),
                    false, SchedulerProvider.MainThreadScheduler);
            
            // The choice of modal reads the permission again at tap time, rather than reusing the
            // value behind the enabled state.
            _changeStatusCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Change issue status");

                    // Only the first current permission value is used, so the choice reflects the
                    // permission at the moment of the tap.
                    var allowChangeStatus = await _issuePermissionService.IsActionAllowed(IssuePermissionAction.ChangeStatus, permissionContext).FirstAsync();

                    // Reached only when the status command was enabled. Plain status changes go to
                    // the status dialog while the issue is not in a terminal status. Otherwise,
                    // for example a closed issue being reopened, the edit screen opens instead,
                    // with the extra edit options flags.
                    if (allowChangeStatus && !(_propertyIsolationContainer.LatestIssueStatus?.IsTerminal ?? false))
                    {
                        Logger.Info("Showing issue status change UI ...");
                        await _navigationService.PresentModalAsync(() => _addIssueStatusViewModelFactory(Context));
                    }
                    else
                    {
                        Logger.Info("Showing issue update UI ...");
                        await _navigationService.PresentModalAsync(() => _editIssueViewModelFactory(Context, IssueEditViewModel.IssueEditOptions.From(IssueEditViewModel.Mode.Edit, false, true)));
                    }
                },
                    allowChangeStatusObservable)
                .HandleException(this);
            
            // Always enabled. It presents the assignee history view model through a factory
            // delegate.
            _showAssigneeHistoryCommand = ReactiveCommand
                .CreateFromTask(() =>
                    {
                        EventTracker.UserEvent("Show assignee hisotry");
                        return _navigationService.PresentModalAsync(() => _issueAssigneeHistoryViewModelFactory(Context));
                    })
                .HandleException(this);
            
            // The one-tap subscribe is offered only to users who cannot manage others'
            // subscriptions and who are not subscribed yet. Users who can manage others get the
            // subscriber list through the show-subscribe command instead.
            var allowSubscribeObservable = this.DeferObservableSubscriptionToFirstActivation(() => Observable
                .CombineLatest(
                    allowSubscribeIssueForOthers,
                    _issueSubscriberService.ObserveSubscribers(Context.Issue).Select(subs => subs.Any(x => x.User.Id == _userManager.LoggedInUser.Id)),
                    (canSubscribeOthers, isSubscribed) => !canSubscribeOthers && !isSubscribed), false, SchedulerProvider.MainThreadScheduler);
            // Enabled only while the subscribe-for-others permission is true. That stream is
            // deferred without a scheduler argument, so it is moved to the main thread here.
            _showSubscribeIssueCommand = ReactiveCommand.CreateFromTask(() =>
                    {
                        EventTracker.UserEvent("Show issue subscriber list");
                        return _navigationService.PresentModalAsync(() => _itemSubscriberListViewModelFactory(Context));
                    },
                    allowSubscribeIssueForOthers.ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this);
            
            // Example: a user who cannot manage others and is not yet a subscriber sees it
            // enabled. Once the subscriber stream includes their id, it turns disabled.
            _subscribeIssueCommand = ReactiveCommand
                .CreateFromTask(async () =>
                    {
                        EventTracker.UserEvent("Subscribe issue with self");

                        // The dialog has "ok" and "cancel" button ids and no title. The result
                        // carries the clicked button, if any.
                        var result = await _dialogService.ShowAsync(_dialogConfigurationFactory.CreateConfirmationDialog(Strings.IssueDetailSubscribeIssueConfirmationMessage, null, "ok", "cancel"));

                        // Only the button with id "ok" subscribes. Cancel, or closing the dialog
                        // with no button, leaves subscriptions unchanged.
                        if (result.ButtonClicked?.Id == "ok")
                        {
                            // Only the logged-in user is added. The subscriber stream change then
                            // disables this command through allowSubscribeObservable.
                            await _issueSubscriberService.AddSubscribersAsync(Context.Issue, new SubscriberUpdateInfo { NewSubscribers = new[] { _userManager.LoggedInUser } });
                        }
                    },
                    allowSubscribeObservable)
                .HandleException(this);

            // Share permission alone gates the sharing screen, and it starts false until the first
            // activation.
            var allowShareObservable = this.DeferObservableSubscriptionToFirstActivation(() => _issuePermissionService.IsActionAllowed(IssuePermissionAction.Share, permissionContext), false, SchedulerProvider.MainThreadScheduler);
            _showShareIssueCommand = ReactiveCommand.CreateFromTask(() =>
                    {
                        EventTracker.UserEvent("Show issue sharing");
                        return _navigationService.PresentModalAsync(() => _itemViewerListViewModelFactory(Context));
                    }, allowShareObservable)
                .HandleException(this);

            // Always enabled. Field templates are fetched again on every tap, so template changes
            // show up the next time the command runs.
            _showLinksAndReferencesCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Show links & references");

                    // Only link-type field templates become wrappers. Each one gets its latest
                    // history stream and a fixed false flag.
                    var issueFieldTemplates = await _issueFieldService.GetIssueFieldTemplatesAsync(Context.Issue.IssueTemplate);

                    // The sequence passed to the factory is a deferred LINQ query. Wrappers and
                    // their history streams are created only when the factory enumerates it, and
                    // again on each enumeration.
                    await _navigationService.PresentModalAsync(_linkFieldListAndReferenceListViewModelFactory(
                        issueFieldTemplates
                            .Where(t => t.ContentType == IssueFieldTemplateContentType.Link)
                            .Select(t =>
                            {
                                var history = _issueFieldService.ObserveIssueFieldLatestHistory(Context.Issue, t);
                                return (FieldTemplate: t, History: history);
                            })
                            .Select(x => _linkFieldWrapperFactory(Context.Issue, x.FieldTemplate, x.History, Observable.Return(false))),Context.Issue));
                })
                .HandleException(this);

            // Always enabled. It presents the controller history view model through a factory
            // delegate.
            _showControllerHistoryCommand = ReactiveCommand
                .CreateFromTask(() => { 
                    EventTracker.UserEvent("Show controller history"); 
                    return _navigationService.PresentModalAsync(() => _itemControllerHistoryViewModelFactory(Context)); 
                })
                .HandleException(this);

            // Always enabled. It presents the full issue history view model through a factory
            // delegate.
            _showHistoryCommand = ReactiveCommand
                .CreateFromTask(() => { 
                    EventTracker.UserEvent("Show issue history"); 
                    return _navigationService.PresentModalAsync(() => _issueHistoryViewModelFactory(Context)); 
                })
                .HandleException(this);

            // Context.Drawing and Context.Location are read when the command runs, not when it is
            // built.
            _showOnPlanViewerCommand = ReactiveCommand
                .CreateFromTask(() =>
                    {
                        EventTracker.UserEvent("Show issue on plan viewer");
                        
                        // Showing on the plan needs both the drawing and the location. If the user
                        // cannot read either, a warning is shown and no redirection happens.
                        if (Context.Drawing == null || Context.Location == null)
                        {
                            var configuration = _snackbarMessageConfigurationFactory.CreateWarningSnackbarMessage(Strings.IssueOrProcessNoReadPermissionOfDrawingOrLocationWarningMessage);
                            _snackbarMessageService.Show(configuration);
                            return Task.CompletedTask;
                        }
                        
                        // The plan viewer receives drawing, location and issue together, with
                        // Center as the requested action.
                        return _planViewerRedirectionService.RedirectToPlanViewerAsync(new NavigationInfo
                        {
                            Drawing = Context.Drawing,
                            Location = Context.Location,
                            Issue = Context.Issue,
                            Action = Presentation.Contract.Service.PlanViewer.Action.Center
                        });
                    },
                                             Observable.Return(_options.AllowRedirectionToPlanViewer))
                .HandleException(this);

            // Load is enabled only while no plan viewer view model exists, and unload only while
            // one does. That keeps the two commands mutually exclusive. Both stay false when the
            // options forbid plan viewer display.
            var allowLoadPlanViewerObservable = this.DeferObservableSubscriptionToFirstActivation(() =>
            {
                // When display is forbidden, a constant false keeps the load command disabled
                // whatever the property holds.
                if (!_options.AllowPlanViewerDisplay) {
                    return Observable.Return(false);
                }
                return this.WhenAnyValue(x => x.PlanViewerControlViewModel).Select(x => x == null);
            }, false, SchedulerProvider.MainThreadScheduler);
            // Built with ReactiveCommand.Create, so it runs synchronously. It stays enabled until
            // the background build assigns PlanViewerControlViewModel, because that property stays
            // null until then.
            _loadPlanViewerCommand = ReactiveCommand.Create(() =>
                {
                    EventTracker.UserEvent("Loading plan viewer");
                    LoadPlanViewer();
                },
                allowLoadPlanViewerObservable);

            var allowUnloadPlanViewerObservable = this.DeferObservableSubscriptionToFirstActivation(() =>
            {
                if (!_options.AllowPlanViewerDisplay) {
                    return Observable.Return(false);
                }
                // True only while a view model is assigned, so unload is unavailable while the
                // background build is still running.
                return this.WhenAnyValue(x => x.PlanViewerControlViewModel).Select(x => x != null);
            }, false, SchedulerProvider.MainThreadScheduler);
            // Synchronous. Clearing PlanViewerControlViewModel flips both the load and unload
            // rules on the main thread.
            _unloadPlanViewerCommand = ReactiveCommand.Create(() =>
                {
                    EventTracker.UserEvent("Unloading plan viewer");
                    UnloadPlanViewer();
                }, 
                allowUnloadPlanViewerObservable);
        }
        
        #region Public Properties

        /// <summary>
        /// Snapshot taken in the constructor. It is not reactive.
        /// </summary>
        public PointD Coordinates { get; }

        /// <summary>
        /// Bound on each activation from Context.Issue.GetClientId, and recomputed whenever the
        /// issue number changes.
        /// </summary>
        [Reactive] public string? ClientId { get; private set; }
        /// <summary>
        /// Two activation bindings write here, the subcategory title and the header template.
        /// Whichever emits last wins.
        /// </summary>
        [Reactive] public string? Title { get; private set; }
        [Reactive] public string? Subtitle { get; private set; }
        /// <summary>
        /// Keeps the last non-null status label, because null statuses are filtered out before
        /// binding.
        /// </summary>
        [Reactive] public StatusLabelWithFontBasedIcon? Status { get; private set; }

        /// <summary>
        /// The first read triggers InitDetailFields and its subscriptions.
        /// </summary>
        public ReadOnlyObservableCollection<BaseIssueDetailFieldViewModel> IssueDetailFields => _lazyIssueDetailFields.Value;

        public ReactiveCommand<Unit, Unit> EditIssueCommand => _editIssueCommand;
        /// <summary>
        /// True only after the deleter succeeds and the stack has been popped.
        /// </summary>
        public ReactiveCommand<Unit, bool> DeleteIssueCommand => _deleteIssueCommand;
        public ReactiveCommand<Unit, Unit> ChangeStatusCommand => _changeStatusCommand;
        public ReactiveCommand<Unit, Unit> ShowAssigneeHistoryCommand => _showAssigneeHistoryCommand;
        public ReactiveCommand<Unit, Unit> ShowSubscribeIssueCommand => _showSubscribeIssueCommand;
        public ReactiveCommand<Unit, Unit> SubscribeIssueCommand => _subscribeIssueCommand;
        public ReactiveCommand<Unit, Unit> ShowShareIssueCommand => _showShareIssueCommand;
        public ReactiveCommand<Unit, Unit> ShowLinksAndReferencesCommand => _showLinksAndReferencesCommand;
        public ReactiveCommand<Unit, Unit> ShowControllerHistoryCommand => _showControllerHistoryCommand;
        public ReactiveCommand<Unit, Unit> ShowOnPlanViewerCommand => _showOnPlanViewerCommand;
        public ReactiveCommand<Unit, Unit> ShowHistoryCommand => _showHistoryCommand;
        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        /// <summary>
        /// Starts from the construction-time setting. LoadPlanViewer sets it to true and
        /// UnloadPlanViewer sets it to false, so the view can show a placeholder before the view
        /// model exists.
        /// </summary>
        [Reactive] public bool WillShowPlanViewer { get; private set; }

        /// <summary>
        /// Assigned only in the constructor, from the options and the display template.
        /// </summary>
        [Reactive] public bool CanShowPlanViewer { get; private set; }
        
        /// <summary>
        /// Null until LoadPlanViewer's background build finishes, and null again after
        /// UnloadPlanViewer. Load and unload command states follow it.
        /// </summary>
        [Reactive] public PlanViewerControlViewModel? PlanViewerControlViewModel { get; private set; }
        
        public ReactiveCommand<Unit, Unit> LoadPlanViewerCommand => _loadPlanViewerCommand;
        public ReactiveCommand<Unit, Unit> UnloadPlanViewerCommand => _unloadPlanViewerCommand;

        /// <summary>
        /// The first read triggers InitComments. Comment selection resolves ids against this
        /// collection.
        /// </summary>
        public ReadOnlyObservableCollection<IssueCommentViewModel> Comments => _lazyComments.Value;

        /// <summary>
        /// The subject is hot, so subscribers see only selections made after they subscribe. A
        /// value can be null when a selected comment has no loaded view model.
        /// </summary>
        public IObservable<IssueCommentViewModel> SelectedCommentObservable =>
            _selectedCommentSubject.AsObservable();

        public ReactiveCommand<Unit, Unit> AddCommentCommand => _addCommentCommand;

        /// <summary>
        /// Built on first read and disposed with the screen, not per activation.
        /// </summary>
        public IssueChronologicalHistoryViewModel IssueChronologicalHistoryViewModel => _lazyIssueChronologicalHistoryViewModel.Value;

        /// <summary>
        /// Set to true at the start of every activation and to false on the first progress value.
        /// </summary>
        [Reactive] public bool PercentageCompleteIsLoading { get; private set; }
        
        /// <summary>
        /// Null can be a real result, meaning no value, and it also ends loading.
        /// </summary>
        [Reactive] public double? PercentageComplete { get; private set; }
        
        #endregion

        #region Base Method Implementation

        /// <summary>
        /// The base class calls this once, so a user who unloaded the viewer is not given an
        /// auto-reload when the screen is reactivated.
        /// </summary>
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();
            
            // Auto-load runs once, on first activation, not on every reactivation.
            if (WillShowPlanViewer)
            {
                LoadPlanViewer();
            }
        }

        /// <summary>
        /// Every binding here is added to this activation's disposables, so it stops on
        /// deactivation and is rebuilt on the next activation.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The emitted number itself is discarded. GetClientId reads the issue again, so the id
            // reflects the state at the time of emission.
            this.WhenAnyValue(x => x.Context.Issue.Number)
                .Select(_ => Context.Issue.GetClientId())
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ClientId)
                .DisposeWith(disposables);

            // The subcategory title is only a fallback. The header template binding below also
            // writes Title and overwrites it whenever it emits.
            this.WhenAnyValue(x => x.Context.Issue.IssueTemplate.Subcategory)
                .Select(s => s?.Title)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
                .DisposeWith(disposables);

            // The title comes from the display template's header field template, evaluated against
            // the whole context and delivered on the main thread.
            _issueHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate<string>(Context, Context.Issue.IssueTemplate.IssueDisplayTemplate.TitleHeaderFieldTemplate)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
                .DisposeWith(disposables);

            // Same as the title binding, but for the subtitle header field template.
            _issueHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate<string>(Context, Context.Issue.IssueTemplate.IssueDisplayTemplate.SubtitleHeaderFieldTemplate)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Subtitle)
                .DisposeWith(disposables);

            // The latest status is kept in the isolation container, not on this object. A null
            // history gives a null status.
            _issueStatusService
                .ObserveLatestIssueStatusHistory(Context.Issue)
                .Select(h => h?.IssueStatus)
                .BindTo(this, t => t._propertyIsolationContainer.LatestIssueStatus)
                .DisposeWith(disposables);

            // Turns each non-null status into a label with its title, its color and a fixed icon
            // code.
            this.WhenAnyValue(x => x._propertyIsolationContainer.LatestIssueStatus)
                .Where(s => s != null)
                .Select(s => new StatusLabelWithFontBasedIcon(s!.Title, s.Color, MaterialIconsHelper.FromCode("track_changes")))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Status)
                .DisposeWith(disposables);

            // We want to reset once first in all cases
            PercentageCompleteIsLoading = true;
            // Each activation subscribes afresh. Loading stays true until this stream first emits
            // on the main thread.
            _issuePercentageCompleteService.ObservePercentageComplete(Context.Issue)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(percentageComplete =>
                {
                    // A null percentage still ends loading. It means no value, not a pending one.
                    PercentageCompleteIsLoading = false;
                    PercentageComplete = percentageComplete;
                })
                .DisposeWith(disposables);
        }
        
        #endregion
        
        #region Private Methods
        
        /// <summary>
        /// Works in two stages. The delegate's field view models go into a raw source list. A
        /// throttled pipeline then rewrites a filtered, sorted list that is bound to the main
        /// thread. All subscriptions live for the screen's lifetime.
        /// </summary>
        private ReadOnlyObservableCollection<BaseIssueDetailFieldViewModel> InitDetailFields()
        {
            // The delegate emits DynamicData changesets, which BindToSourceList applies to a new
            // source list returned through fieldSourceList.
            _issueDetailViewModelDelegate.ObserveIssueDetailFieldViewModels(Context)
                .BindToSourceList(out var fieldSourceList)
                .Subscribe()
                .DisposeWith(Disposables);
                
            // Holds only the visible, sorted fields. It is rewritten in full on every throttled
            // emission.
            var filteredFieldSourceList = new SourceList<BaseIssueDetailFieldViewModel>();
            
            // This pipeline rebuilds the visible field list in full on each change. Only fields
            // with a value are kept, ordered by Sort. AutoRefresh on HasValue makes a field that
            // gains or loses its value show or hide without a list change.
            fieldSourceList
                .Connect()
                .DisposeMany()
                .StartWithEmpty()
                .DisposeMany()
                .AutoRefresh(x => x.HasValue)
                .ToCollection()
                .Throttle(TimeSpan.FromMilliseconds(250))
                .Subscribe(fields =>
                {
                    // Edit batches the clear and the add into one changeset, so the bound
                    // collection gets a single update per rebuild.
                    filteredFieldSourceList.Edit(l =>
                    {
                        l.Clear();

                        // Example: fields with Sort 3 (has value), 1 (no value) and 2 (has value)
                        // give the list 2, 3. Equal Sort values keep their source order because
                        // OrderBy is stable.
                        var sortedFields = fields.Where(f => f.HasValue).OrderBy(f => f.Sort).ToList();
                        l.AddRange(sortedFields);
                    });
                })
                .DisposeWith(Disposables);
        
            // With a reset threshold of 1, any changeset of more than one change reaches the UI
            // collection as a single reset rather than item-by-item notifications.
            filteredFieldSourceList
                .Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var filteredFields, resetThreshold: 1)
                .Subscribe()
                .DisposeWith(Disposables);

            // Returned to the Lazy, which caches it for IssueDetailFields.
            return filteredFields;
        }

        /// <summary>
        /// Mirrors the service's full comment list into a source list. Each comment is turned into
        /// a view model wired to the three comment subjects, and the view models are bound on the
        /// main thread.
        /// </summary>
        private ReadOnlyObservableCollection<IssueCommentViewModel> InitComments()
        {
            var commentSourceList = new SourceList<IIssueComment>();

            // The subscription is registered on the screen-wide Disposables. The lambda parameter
            // holds comments despite its name.
            _issueCommentService.ObserveComments(Context.Issue)
                .Subscribe(statuses =>
                {
                    // The service sends the full comment list each time, so the source list is
                    // replaced rather than merged.
                    commentSourceList.Edit(l =>
                    {
                        l.Clear();
                        l.AddRange(statuses);
                    });
                })
                .DisposeWith(Disposables);
                    
            // Because the source is cleared on every emission, every comment view model is
            // disposed by DisposeMany and rebuilt by Transform each time. The list is ordered
            // ascending by the comment entity itself. Changesets with more than 25 changes are
            // bound as a reset, and errors are only logged.
            commentSourceList
                .Connect()
                .Transform(c => _issueCommentViewModelFactory(c, _selectedCommentObserver, _replyToCommentObserver, _editCommentObserver))
                .SortByEntityAscending(vm => vm.IssueComment)
                .DisposeMany()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var comments, resetThreshold: 25)
                .Subscribe(_ => { },
                    ex => Logger.Error(ex))
                .DisposeWith(Disposables);
            
            return comments;
        }

        /// <summary>
        /// Flags the viewer as shown, then builds its view model on a thread-pool task and assigns
        /// it on the main thread. Callers include OnFirstActivation and the load command.
        /// </summary>
        private void LoadPlanViewer()
        {
            Logger.Info("Loading plan viewer");
            
            // Set first so the view can show its placeholder while the view model is still being
            // built in the background.
            WillShowPlanViewer = true;

            // The plan viewer view model is built off the main thread, then assigned on the main
            // thread. It is tied to the screen's Disposables, so an unloaded instance is disposed
            // only when the screen is.
            Task.Run(() => _planViewerControlViewModelFactory(Context).DisposeWith(Disposables))
                .ToObservable()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.PlanViewerControlViewModel);
        }
        
        /// <summary>
        /// Reverses LoadPlanViewer's flags. The removed instance is not disposed here, because its
        /// disposal is tied to the screen's Disposables.
        /// </summary>
        private void UnloadPlanViewer()
        {
            Logger.Info("Unloading plan viewer");
            
            // Setting this to false lets the view drop its plan viewer placeholder before the view
            // model is cleared.
            WillShowPlanViewer = false;

            // Clearing the property re-enables the load command through the observable above.
            PlanViewerControlViewModel = null;
        }

        #endregion
    }
}
