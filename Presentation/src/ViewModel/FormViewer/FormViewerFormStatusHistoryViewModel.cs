/*
 * Backs a screen listing one form's status history. It builds a sorted, main-thread collection of
 * summary view models from the form status service, and reads whether the form is closed from the
 * first entry. That closed state is combined with close, reject and reopen permissions to decide
 * whether a child view model for changing the status is exposed. When the child pushes a new
 * history into the shared subject, the screen pops itself and forwards that history to the
 * optional outer observer. A warning appears when reopening is permitted but the status-change
 * operation cannot authenticate.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Permission.Form;
using Business.Contract.Service.Form;
using Business.Contract.Service.Permission.Form;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Service.AuthenticatedOperation;
using Presentation.Extension;
using Presentation.Extension.Helper.Permission;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Form.FormStatus;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using DynamicData;
using DynamicData.Binding;

namespace Presentation.ViewModel.FormViewer
{
    public class FormViewerFormStatusHistoryViewModel : ContextualActivableBaseViewModel<IFormContext>
    {
        private readonly IFormStatusService _formStatusService;
        private readonly INavigationService _navigationService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly IFormPermissionService _formPermissionService;
        private readonly IAuthenticatedOperationService<IFormStatusChangeOperationContext> _formStatusChangeAuthenticatedOperationService;
        private readonly Func<IFormStatusHistory, FormStatusHistorySummaryViewModel> _formStatusHistorySummaryViewModelFactory;
        private readonly Func<IFormContext, IObserver<IFormStatusHistory>, FormViewerChangeFormStatusViewModel> _formViewerChangeFormStatusViewModelFactory;
        /// <summary>
        /// Optional and may be null; it is only called through a null-conditional after this screen
        /// has been popped.
        /// </summary>
        private readonly IObserver<IFormStatusHistory> _formStatusHistoryObserver;
        /// <summary>
        /// Lazy, so the history subscriptions start only on first read of FormStatusHistories or on
        /// first activation, whichever comes first, and then live as long as Disposables.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<FormStatusHistorySummaryViewModel>> _lazyFormStatusHistories;
        private readonly IConfigurableGlobalPermissionContext _permissionContext;
        /// <summary>
        /// Form is set once here. CurrentFormStatus is rewritten by the binding in WhenActivated,
        /// so it only tracks the latest status while the view model is active.
        /// </summary>
        private readonly FormStatusChangeOperationContext _formStatusChangeOperationContext;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        /// <summary>
        /// Handed to every child status-change view model as its observer. This screen consumes it
        /// in WhenActivated, so pushes made while inactive are not handled.
        /// </summary>
        private readonly ISubject<IFormStatusHistory> _formStatusHistorySetSubject;

        public FormViewerFormStatusHistoryViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            IFormStatusService formStatusService,
            INavigationService navigationService,
            IPermissionContextHelper permissionContextHelper,
            IFormPermissionService formPermissionService,
            IAuthenticatedOperationService<IFormStatusChangeOperationContext> formStatusChangeAuthenticatedOperationService,
            Func<IFormStatusHistory, FormStatusHistorySummaryViewModel> formStatusHistorySummaryViewModelFactory,
            Func<IFormContext, IObserver<IFormStatusHistory>, FormViewerChangeFormStatusViewModel> formViewerChangeFormStatusViewModelFactory,
            IObserver<IFormStatusHistory> formStatusHistoryObserver = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formContext)
        {
            // formStatusHistoryObserver is deliberately not checked, because it defaults to null.
            formStatusService.AssertNotNull(nameof(formStatusService));
            navigationService.AssertNotNull(nameof(navigationService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            formPermissionService.AssertNotNull(nameof(formPermissionService));
            formStatusChangeAuthenticatedOperationService.AssertNotNull(nameof(formStatusChangeAuthenticatedOperationService));
            formStatusHistorySummaryViewModelFactory.AssertNotNull(nameof(formStatusHistorySummaryViewModelFactory));
            formViewerChangeFormStatusViewModelFactory.AssertNotNull(nameof(formViewerChangeFormStatusViewModelFactory));

            _formStatusService = formStatusService;
            _navigationService = navigationService;
            _permissionContextHelper = permissionContextHelper;
            _formPermissionService = formPermissionService;
            _formStatusChangeAuthenticatedOperationService = formStatusChangeAuthenticatedOperationService;
            _formStatusHistorySummaryViewModelFactory = formStatusHistorySummaryViewModelFactory;
            _formViewerChangeFormStatusViewModelFactory = formViewerChangeFormStatusViewModelFactory;
            _formStatusHistoryObserver = formStatusHistoryObserver;

            _formStatusHistorySetSubject = new Subject<IFormStatusHistory>();
            _lazyFormStatusHistories = this.CreateLazyReadOnlyObservableCollection(InitStatusHistories);

            // The permission context is scoped to this form and disposed together with the view
            // model, not with a single activation.
            _permissionContext = _permissionContextHelper.GetCurrentContext().WithFormContext(Context).DisposeWith(Disposables);
            _formStatusChangeOperationContext = new FormStatusChangeOperationContext()
            {
                Form = Context.Form
            };


            // Records the user event before popping. HandleException routes a failed pop into this
            // view model's exception handling instead of the command's error stream.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync();
            }).HandleException(this);
        }

        public ReadOnlyObservableCollection<FormStatusHistorySummaryViewModel> FormStatusHistories => _lazyFormStatusHistories.Value;

        [Reactive]
        public InformativeMessage WarningMessage { get; private set; }

        [Reactive]
        public FormViewerChangeFormStatusViewModel FormViewerChangeFormStatusViewModel { get; private set; }

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        /// <summary>
        /// Stays null until the first history entry is known. Every permission gate below treats
        /// null as "neither open nor closed", so it allows no action.
        /// </summary>
        [Reactive]
        public bool? FormIsClosed { get; private set; }

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Example: if the first entry after the descending sort has a terminal status,
            // FormIsClosed becomes true. An empty collection maps to null, which the Where drops,
            // so the previous value is kept.
            _lazyFormStatusHistories.Value
                .ToObservableChangeSet()
                .ToCollection()
                .Select(x => x.FirstOrDefault()?.FormStatusHistory.FormStatus.IsTerminal)
                .Where(x => x != null)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, x => x.FormIsClosed)
                .DisposeWith(Disposables);

            // Each gate needs both the permission and a known closed state. Close and reject
            // require an open form (false), and reopen requires a closed form (true). While
            // FormIsClosed is null, all gates yield false.
            var formCanBeReopenedObservable = _formPermissionService
                .IsActionAllowed(FormPermissionAction.Reopen, _permissionContext)
                .CombineLatest(this.WhenAnyValue(x => x.FormIsClosed), (canReopen, isClosed) => canReopen && isClosed != null && isClosed == true);
            var isCloseFormActionAllowed = _formPermissionService.IsActionAllowed(FormPermissionAction.Close, _permissionContext)
                .CombineLatest(this.WhenAnyValue(x => x.FormIsClosed), (x, y) => x && y != null && y == false);
            var isRejectFormActionAllowed = _formPermissionService.IsActionAllowed(FormPermissionAction.RejectForm, _permissionContext)
                .CombineLatest(this.WhenAnyValue(x => x.FormIsClosed), (x, y) => x && y != null && y == false);
            var isReopenFormActionAllowed = _formPermissionService.IsActionAllowed(FormPermissionAction.Reopen, _permissionContext)
                .CombineLatest(this.WhenAnyValue(x => x.FormIsClosed), (x, y) => x && y != null && y == true);

            // Each true emission of the combined gate calls the factory, so a repeated true
            // produces a new child. Every child is disposed only with the view model's
            // Disposables. False clears the property to null.
            isCloseFormActionAllowed.CombineLatest(isRejectFormActionAllowed,
                    isReopenFormActionAllowed,
                    (x, y, z) => x || y || z)
                .Select(x => x ? _formViewerChangeFormStatusViewModelFactory(Context, _formStatusHistorySetSubject).DisposeWith(Disposables) : null)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.FormViewerChangeFormStatusViewModel)
                .DisposeWith(Disposables);


            // Example: canAuthenticate false and canReopen true gives the error message. Any other
            // pair gives null, which clears the warning.
            _formStatusChangeAuthenticatedOperationService.CanAuthenticate(_formStatusChangeOperationContext)
                .CombineLatest(
                    formCanBeReopenedObservable,
                    (canAuthenticate, canReopen) =>
                    {
                        if (canAuthenticate || !canReopen) return null;
                        return InformativeMessage.Error(Strings.ConfirmUserIdentityDeviceNotConfiguredErrorMessage);
                    })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, x => x.WarningMessage)
                .DisposeWith(Disposables);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Bound to the activation's disposables, so only active screens react. The stack is
            // popped before the outer observer is notified, so the observer runs after this screen
            // has left navigation.
            _formStatusHistorySetSubject
                .SubscribeWithExceptionHandling(this,
                    async (formStatusHistory) =>
                    {
                        Logger.Info("Close form status history due to change of form status.");
                        await _navigationService.PopNavigationStackAsync();
                        _formStatusHistoryObserver?.OnNext(formStatusHistory);
                    })
                .DisposeWith(disposables);

            // A null latest history maps to a null CurrentFormStatus rather than being skipped.
            _formStatusService.ObserveLatestFormStatusHistory(Context.Form)
                .Select((h) => h?.FormStatus)
                .BindTo(this, t => t._formStatusChangeOperationContext.CurrentFormStatus)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Keys the cache by Id, so a re-emitted history with an existing Id replaces its entry
        /// rather than adding a duplicate. Each entry becomes a summary view model, and DisposeMany
        /// disposes it when it is removed or replaced. Entries are sorted descending by their
        /// history and bound on the main thread. Both subscriptions last for the view model's
        /// lifetime.
        /// </summary>
        private ReadOnlyObservableCollection<FormStatusHistorySummaryViewModel> InitStatusHistories()
        {
            _formStatusService.ObserveFormStatusHistories(Context.Form)
                .BindToSourceCache(h => h.Id, out var statusHistoriesSource)
                .Subscribe()
                .DisposeWith(Disposables);

            statusHistoriesSource
                .Connect()
                .Transform(h => _formStatusHistorySummaryViewModelFactory(h))
                .DisposeMany()
                .SortByEntityDescending(vm => vm.FormStatusHistory)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var statusHistories)
                .SubscribeWithExceptionHandling(this)
                .DisposeWith(Disposables);

            // Changes reach this collection through the main-thread scheduler, so it may still be
            // empty when returned and fills in afterwards.
            return statusHistories;
        }
    }
}
