/*
 * Holds the state of a dashboard viewer screen. When network access reports Internet, it loads a
 * viewer parameter. Each new parameter triggers a fetch of dashboards, and one of them is chosen
 * for display. Pickers let the user switch to another dashboard or report page. Connectivity is
 * fed into a shared behavior subject on each activation. That subject drives the parameter load,
 * the offline overlay message and the lost-connection dialog. Camera info from the view drives
 * clamped zoom values. The picker view models are built lazily and bound in WhenActivated, and
 * their selections feed the displayed dashboard and report page.
 */
namespace Presentation.ViewModel.DashboardViewer
{
    using Business.Contract.Model.Dashboard;
    using Business.Contract.Service.Dashboard;
    using Business.Extension;
    using global::Common.Contract.Logger;
    using global::Common.Reactive.Contract.Provider;
    using global::Common.Reactive.Extensions;
    using ApplicationService.Contract.Connectivity;
    using ApplicationService.Contract.Dialog;
    using ApplicationService.Contract.Message;
    using ApplicationService.Contract.Navigation;
    using ApplicationService.Contract.UI;
    using DynamicData;
    using DynamicData.Binding;
    using Presentation.ViewModel.Common;
    using Presentation.ViewModel.Picker;
    using Presentation.Contract.ErrorTracking;
    using Presentation.Contract.EventTracking;
    using Presentation.Contract.Factory.ToastMessage;
    using Presentation.Contract.Factory.Dialog;
    using Presentation.Contract.Service.SignOut;
    using Presentation.Extension;
    using Presentation.Resources.i18n;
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
    using EntitySynchronizer.Contract.Entity;
    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;

    /// <summary>
    /// Bindings split into two groups. Those made in OnFirstActivation and the constructor live in
    /// the class-wide Disposables. Those made in WhenActivated live in the per-activation
    /// CompositeDisposable.
    /// </summary>
    public class DashboardViewerViewModel : ActivableBaseViewModel
    {
        #region Properties

        /// <summary>
        /// Has an internal setter, so it can be assigned from within the assembly; nothing in this
        /// class writes it.
        /// </summary>
        [Reactive] public InformativeMessage WarningMessage { get; internal set; }

        [Reactive] public IDashboardViewerParameter DashboardViewerParameter { get; private set; }

        /// <summary>
        /// Fed by two merged sources in BindDashboard: the automatic choice whenever Dashboards
        /// changes, and the dashboard picked in the dashboard picker.
        /// </summary>
        [Reactive] public DashboardViewModel DashboardToBeDisplayed { get; private set; }

        /// <summary>
        /// Null until GetDashboardsAsync succeeds with at least one dashboard; it is set to null on
        /// an empty result or a failure.
        /// </summary>
        [Reactive] public IEnumerable<DashboardViewModel> Dashboards { get; private set; }

        /// <summary>
        /// Set only from the report page picker's selection; it is distinct from
        /// ReportPageBeingDisplayed, which is reset to null on each dashboard change.
        /// </summary>
        [Reactive] public ReportPageViewModel ReportPageToBeDisplayed { get; private set; }

        [Reactive] public string DashboardTitle { get; private set; }

        /// <summary>
        /// Written by three paths: the connectivity binding, the failure branch of
        /// GetDashboardsAsync, and ShowLoadParameterError. The latest write wins.
        /// </summary>
        [Reactive] public string ErrorMessage { get; private set; }

        /// <summary>
        /// Publicly settable and reset to null whenever DashboardToBeDisplayed changes. The picker
        /// command needs more than one page here to be enabled.
        /// </summary>
        [Reactive] public IEnumerable<ReportPageViewModel> ReportPages { get; set; }

        [Reactive] public ReportPageViewModel ReportPageBeingDisplayed { get; set; }

        /// <summary>
        /// Each non-null value sets ZoomLevel in OnFirstActivation, and the first one also fixes
        /// ZoomThatFit.
        /// </summary>
        [Reactive] public IDashboardViewerCameraInfo CameraInfo { get; set; }

        [Reactive] public UIStyle AppUIStyle { get; private set; }

        [Reactive] public DashboardMode DashboardMode { get; private set; }

        [Reactive] public bool CanChangeDashboardMode { get; set; }

        public ReactiveCommand<DashboardMode, Unit> SetDashboardModeCommand => _setDashboardModeCommand;

        /// <summary>
        /// Lower bound used by both zoom clamps (camera zoom and zoom to fit). Together with
        /// MaxZoomLevel, any zoom ends up in the range 0.25 to 4.0.
        /// </summary>
        public double MinimumZoomLevel => 0.25;

        public double MaxZoomLevel => 4.0;

        [Reactive] public double? ZoomLevel { get; set; }

        /// <summary>
        /// Recorded once, from the first non-null CameraInfo, and left unclamped. ZoomToFitCommand
        /// clamps it when applying it to ZoomLevel.
        /// </summary>
        [Reactive] public double? ZoomThatFit { get; private set; }

        [Reactive] public bool PinchZoomEnabled { get; set; }

        public ReactiveCommand<Unit, Unit> ZoomToFitCommand => _zoomToFitCommand;

        #endregion

        /// <summary>
        /// Emits once each time ReloadDashboardViewerCommand runs; the value carries no data.
        /// </summary>
        public IObservable<Unit> ReloadDashboardViewer => _reloadDashboardViewerSubject.AsObservable();

        /// <summary>
        /// Exceptions pushed here are handed to the error handler together with this view model,
        /// via the subscription made in the constructor.
        /// </summary>
        public IObserver<Exception> RenderingExceptionObserver => _renderingExceptionSubject.AsObserver();

        public ReactiveCommand<Unit, Unit> CloseCommand => _closeCommand;

        public ReactiveCommand<Unit, Unit> PickDashboardCommand => _pickDashboardCommand;

        public ReactiveCommand<Unit, Unit> PickReportPageCommand => _pickReportPageCommand;

        public ReactiveCommand<Unit, Unit> ReloadDashboardViewerCommand => _reloadDashboardViewerCommand;

        private readonly IDashboardViewerViewModelDelegate _dashboardViewerViewModelDelegate;

        private readonly IDashboardViewerErrorHandler _dashboardViewerErrorHandler;

        private readonly INavigationService _navigationService;

        private readonly IDashboardService _dashboardService;

        private readonly IConnectivityService _connectivityService;

        private readonly ISnackbarMessageService _snackbarMessageService;

        private readonly ISignOutService _signOutService;

        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

        private readonly IDialogService _dialogService;

        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;

        private readonly IApplicationUIStyleService _applicationUIStyleService;

        private readonly Func<IDashboard, DashboardViewModel> _dashboardViewModelFactory;

        private readonly Func<ReadOnlyObservableCollection<ReportPagePickerOption>, PickerViewModel.PickerOptions?, PickerViewModel<ReportPagePickerOption>> _reportPagePickerViewModelFactory;

        private readonly Func<ReadOnlyObservableCollection<DashboardPickerOption>, PickerViewModel.PickerOptions?, PickerViewModel<DashboardPickerOption>> _dashboardPickerViewModelFactory;

        private readonly DashboardViewerOptions _options;

        /// <summary>
        /// These four lazies are assigned by the two Create...PickerViewModel methods, which the
        /// constructor calls. They must be set before WhenActivated reads their Value.
        /// </summary>
        private Lazy<PickerViewModel<DashboardPickerOption>> _lazyDashboardPickerViewModel;

        private Lazy<PickerViewModel<ReportPagePickerOption>> _lazyReportPagePickerViewModel;

        private Lazy<ObservableCollection<DashboardPickerOption>> _lazyDashboardPickerOptionsObc;

        private Lazy<ObservableCollection<ReportPagePickerOption>> _lazyReportPagePickerOptionsObc;

        private readonly ISubject<Exception> _renderingExceptionSubject;

        private readonly ISubject<Unit> _reloadDashboardViewerSubject;

        /// <summary>
        /// Starts at Unknown and is fed from the connectivity service in BindInternetAccess. Only
        /// an Internet value starts a parameter load.
        /// </summary>
        private readonly ISubject<NetworkAccess> _networkAccessSubject;

        private readonly ReactiveCommand<Unit, Unit> _closeCommand;

        private readonly ReactiveCommand<Unit, Unit> _pickDashboardCommand;

        private readonly ReactiveCommand<Unit, Unit> _pickReportPageCommand;

        private readonly ReactiveCommand<Unit, Unit> _reloadDashboardViewerCommand;

        private readonly ReactiveCommand<Unit, Unit> _zoomToFitCommand;

        private readonly ReactiveCommand<DashboardMode, Unit> _setDashboardModeCommand;

        public DashboardViewerViewModel(ILogger logger,
                                        ISchedulerProvider schedulerProvider,
                                        IEventTracker eventTracker,
                                        IErrorTracker errorTracker,
                                        IDashboardViewerViewModelDelegate dashboardViewerViewModelDelegate,
                                        IDashboardViewerErrorHandler dashboardViewerErrorHandler,
                                        INavigationService navigationService,
                                        IDashboardService dashboardService,
                                        IConnectivityService connectivityService,
                                        ISnackbarMessageService snackbarMessageService,
                                        ISignOutService signOutService,
                                        ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
                                        IDialogService dialogService,
                                        IDialogConfigurationFactory dialogConfigurationFactory,
                                        IApplicationUIStyleService applicationUIStyleService,
                                        Func<IDashboard, DashboardViewModel> dashboardViewModelFactory,
                                        Func<ReadOnlyObservableCollection<ReportPagePickerOption>, PickerViewModel.PickerOptions?, PickerViewModel<ReportPagePickerOption>> reportPagePickerViewModelFactory,
                                        Func<ReadOnlyObservableCollection<DashboardPickerOption>, PickerViewModel.PickerOptions?, PickerViewModel<DashboardPickerOption>> dashboardPickerViewModelFactory,
                                        DashboardViewerOptions? options = null) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            _dashboardViewerViewModelDelegate = dashboardViewerViewModelDelegate;
            
            _dashboardViewerErrorHandler = dashboardViewerErrorHandler;

            _navigationService = navigationService;

            _dashboardService = dashboardService;

            _connectivityService = connectivityService;

            _snackbarMessageService = snackbarMessageService;

            _signOutService = signOutService;

            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;

            _dialogService = dialogService;

            _dialogConfigurationFactory = dialogConfigurationFactory;

            _applicationUIStyleService = applicationUIStyleService;

            _dashboardViewModelFactory = dashboardViewModelFactory;

            _reportPagePickerViewModelFactory = reportPagePickerViewModelFactory;

            _dashboardPickerViewModelFactory = dashboardPickerViewModelFactory;

            // Options is a nullable struct, so a missing argument falls back to options with no
            // preferred dashboard.
            _options = options.GetValueOrDefault(DashboardViewerOptions.Default());

            _reloadDashboardViewerSubject = new Subject<Unit>();

            _renderingExceptionSubject = new Subject<Exception>();

            _networkAccessSubject = new BehaviorSubject<NetworkAccess>(NetworkAccess.Unknown);

            _closeCommand = ReactiveCommand
                .CreateFromTask(CloseDashboardViewerAsync, null)
                .HandleException(this);

            // The dashboard picker is enabled only when Dashboards is non-null and holds at least
            // one item; a null list maps to false through the null-conditional.
            var canPickDashboard = this.DeferObservableSubscriptionToFirstActivation(() => this
                .WhenAnyValue(vm => vm.Dashboards)
                .Select((IEnumerable<DashboardViewModel>? dashboards) => dashboards?.Any() ?? false),
                false,
                schedulerProvider.MainThreadScheduler);

            _pickDashboardCommand = ReactiveCommand
                .Create(PickDashboard, canPickDashboard)
                .HandleException(this);

            // Enabled only when a report page is being displayed and there is more than one page;
            // the two conditions are joined by the And extension. For example, null ReportPages
            // gives null > 1, which is false; a list of three pages gives true.
            IObservable<bool> ShowReportPageNavigationPicker() => this.DeferObservableSubscriptionToFirstActivation(() =>
            {
                var hasReportPages = this
                    .WhenAnyValue(vm => vm.ReportPages)
                    .Select((IEnumerable<ReportPageViewModel>? reportPages) => reportPages?.Count() > 1);

                return this
                    .WhenAnyValue(vm => vm.ReportPageBeingDisplayed)
                    .Select(x => x != null)
                    .And(hasReportPages);
            }, false, schedulerProvider.MainThreadScheduler);
            
            _pickReportPageCommand = ReactiveCommand
                .Create(PickReportPage, ShowReportPageNavigationPicker())
                .HandleException(this);
            
            var canChangeDashboardMode = this.DeferObservableSubscriptionToFirstActivation(() => this
                .WhenAnyValue(x => x.CanChangeDashboardMode),
                false,
                schedulerProvider.MainThreadScheduler);

            // Records the user event before changing the mode. The command is enabled only while
            // CanChangeDashboardMode is true.
            _setDashboardModeCommand = ReactiveCommand
                .Create((DashboardMode mode) => 
                {
                    EventTracker.UserEvent($"Set dashboard mode: {mode}");
                    DashboardMode = mode;
                }, canChangeDashboardMode)
                .HandleException(this);

            // Zoom to fit is offered only once ZoomThatFit is known and differs from the current
            // camera zoom. For example, with ZoomThatFit 1.0 and camera zoom 2.0 it is enabled; at
            // camera zoom 1.0 it is disabled.
            var canResetZoom = this
                .WhenAnyValue(x => x.ZoomThatFit, x => x.CameraInfo)
                .Select(x => 
                { 
                    (double? zoomThatFit, var cameraInfo) = x;

                    if (zoomThatFit == null)
                    {
                        return false;
                    }

                    return zoomThatFit != cameraInfo.Zoom;
                })
                .ObserveOn(schedulerProvider.MainThreadScheduler);


            _zoomToFitCommand = ReactiveCommand
                .Create(() => 
                {
                    EventTracker.UserEvent("Zoom to fit");
                    // Clamps the recorded fit zoom into range. For example, ZoomThatFit 6.0 gives
                    // min(6.0, 4.0) = 4.0 and then max(4.0, 0.25) = 4.0; 0.1 gives 0.25. The
                    // null-forgiving access relies on canResetZoom being false while ZoomThatFit
                    // is null.
                    ZoomLevel = Math.Max(Math.Min(ZoomThatFit!.Value, MaxZoomLevel), MinimumZoomLevel);
                }, canResetZoom)
                .HandleException(this);

            // Unlike the other commands, this one has no HandleException attached. It only logs
            // the event and signals ReloadDashboardViewer.
            _reloadDashboardViewerCommand = ReactiveCommand
                .Create(() =>
                {
                    EventTracker.UserEvent("Reloading DashboardViewer");
                    _reloadDashboardViewerSubject.OnNext(Unit.Default);
                });

            // Lives for the whole view model via Disposables, not per activation, so exceptions
            // are forwarded even while the view model is inactive.
            _renderingExceptionSubject
                .Subscribe(ex =>
                {
                    _dashboardViewerErrorHandler.HandleRenderingException(this, ex);
                })
                .DisposeWith(Disposables);

            // Only the lazies are set up here. The picker view models and their option collections
            // are created on first access to Value, which happens in BindDashboard and
            // BindReportPage.
            CreateDashboardPickerViewModel();

            CreateReportPagePickerViewModel();            
        }

        #region First Activation

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Each Internet value from the network subject starts a fresh parameter load. Switch
            // drops the result of an earlier load still in flight, so only the latest load sets
            // DashboardViewerParameter. Values other than Internet are filtered out and never
            // cancel a load.
            _networkAccessSubject
                .Where(a => a == NetworkAccess.Internet)
                .Select(x => _dashboardViewerViewModelDelegate.LoadParameterAsync().ToObservable()
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Catch((Exception ex) =>
                    {
                        ShowLoadParameterError(ex);
                        return Observable.Empty<IDashboardViewerParameter>();
                    }))
                .Switch()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(p =>
                {
                    DashboardViewerParameter = p;
                })
                .DisposeWith(Disposables);

            // Each non-null parameter triggers a new dashboard fetch. Switch keeps only the newest
            // fetch's result. A failed fetch yields null, which is still bound to Dashboards.
            this
                .WhenAnyValue(x => x.DashboardViewerParameter)
                .Where(x => x != null)
                .Select(_ => GetDashboardsAsync().ToObservable())
                .Switch()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Dashboards)
                .DisposeWith(Disposables);

            // Loaded once per view model lifetime; the resulting mode is bound to DashboardMode on
            // the main thread.
            _dashboardViewerViewModelDelegate
                .GetDefaultDashboardModeAsync()
                .ToObservable()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.DashboardMode)
                .DisposeWith(Disposables);

            this
                .WhenAnyValue(x => x.CameraInfo)
                .Where(c => c != null)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(c => 
                {
                    // Clamps the camera zoom into [0.25, 4.0]. For example, a camera zoom of 6.0
                    // sets ZoomLevel to 4.0, while ZoomThatFit (on first use) stores the raw 6.0.
                    ZoomLevel = Math.Max(Math.Min(c.Zoom, MaxZoomLevel), MinimumZoomLevel);

                    if (ZoomThatFit == null) // only record the zoom that fit for the first time
                    {
                        ZoomThatFit = c.Zoom;
                    }
                })
                .DisposeWith(Disposables);
        }

        #endregion

        #region Subscriptions

        /// <summary>
        /// Called per activation. Its subscriptions go into the passed disposables and end when
        /// that activation ends.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Must run before BindDashboard and BindReportPage in this order only by convention;
            // each binds independent streams into the same activation disposables.
            BindInternetAccess(disposables);

            BindDashboard(disposables);

            BindReportPage(disposables);

            // App UI Style
            _applicationUIStyleService
                .ApplicationUIStyle
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.AppUIStyle)
                .DisposeWith(disposables);
        }

        private void CreateDashboardPickerViewModel()
        {
            // The option collection is the mutable source that UpdateDashboardPickerOptions
            // refills; the picker reads a filtered and sorted view of it.
            _lazyDashboardPickerOptionsObc = new Lazy<ObservableCollection<DashboardPickerOption>>(() => new ObservableCollection<DashboardPickerOption>());

            _lazyDashboardPickerViewModel = new Lazy<PickerViewModel<DashboardPickerOption>>(() => CreatePickerViewModel<DashboardPickerOption, DashboardViewModel>(_lazyDashboardPickerOptionsObc.Value,
                                                                                                                         _dashboardPickerViewModelFactory));
        }

        private void CreateReportPagePickerViewModel()
        {
            _lazyReportPagePickerOptionsObc = new Lazy<ObservableCollection<ReportPagePickerOption>>(() => new ObservableCollection<ReportPagePickerOption>());

            _lazyReportPagePickerViewModel = new Lazy<PickerViewModel<ReportPagePickerOption>>(() => CreatePickerViewModel<ReportPagePickerOption, ReportPageViewModel>(_lazyReportPagePickerOptionsObc.Value,
                                                                                                                           _reportPagePickerViewModelFactory));
        }

        /// <summary>
        /// Subscribing the connectivity stream into the long-lived subject means the subject keeps
        /// its last value between activations, while the feed itself stops on deactivation.
        /// </summary>
        private void BindInternetAccess(CompositeDisposable disposables)
        {
            _connectivityService.NetworkAccess
                .Subscribe(_networkAccessSubject)
                .DisposeWith(disposables);

            IObservable<bool> hasInternet = _networkAccessSubject
                .Select(a => a == NetworkAccess.Internet);

            // The no-internet overlay text shows only when offline and no dashboards are loaded.
            // For example, offline with Dashboards null gives the message; offline with dashboards
            // already loaded, or online, gives an empty string.
            hasInternet
                .CombineLatest(this.WhenAnyValue(x => x.Dashboards),
                               (hasInternet, dashboards) => hasInternet || dashboards != null ? string.Empty : Presentation.Resources.i18n.Strings.DashboardViewerNoInternetAccessOverlayErrorMessage)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ErrorMessage)
                .DisposeWith(disposables);

            // Fires only on a transition from having Internet to not having it, not on a start in
            // an offline state. The dialog task is started without awaiting it.
            hasInternet
                .ChangedFromTo(true, false)
                .SubscribeWithExceptionHandling(this,
                                                () => { _ = ShowLostInternetAccessDialogAsync(); })
                .DisposeWith(disposables);
        }

        private void BindDashboard(CompositeDisposable disposables)
        {
            var dashboardsNotNull = this
               .WhenAnyValue(x => x.Dashboards)
               .Where(x => x != null);

            // Maps a picked option back to the loaded dashboard with the same Id. If Dashboards is
            // null or has no match, null is bound to DashboardToBeDisplayed.
            IObservable<DashboardViewModel> selectedDashboard = _lazyDashboardPickerViewModel
                .Value
                .ValueSelected
                .Select(option => Dashboards?.FirstOrDefault(x => x.Dashboard.Id == option.Source.Id)!);

            // Every new non-null Dashboards list picks a dashboard automatically; later picker
            // selections override it until the list changes again.
            dashboardsNotNull.Select(GetDashboard)
                .Merge(selectedDashboard)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.DashboardToBeDisplayed)
                .DisposeWith(disposables);

            this
                .WhenAnyValue(vm => vm.DashboardToBeDisplayed)
                .Select((DashboardViewModel? dashboard) => dashboard?.Title)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.DashboardTitle)
                .DisposeWith(disposables);
            
            // Prefers the dashboard given in the options when its Id is among the loaded ones;
            // otherwise takes the lowest Sort. For example, with no option match and Sorts 3, 1,
            // 2, the dashboard with Sort 1 is chosen; an empty list gives null.
            DashboardViewModel? GetDashboard(IEnumerable<DashboardViewModel> dashboards)
            {
                if (_options.Dashboard != null)
                {
                    var dashboardFromOptions = dashboards.FirstOrDefault(x => x.Dashboard.Id == _options.Dashboard.Id);

                    if (dashboardFromOptions != null)
                    {
                        return dashboardFromOptions;
                    }
                }

                return dashboards.OrderBy(d => d.Sort).FirstOrDefault();
            }
        }

        /// <summary>
        /// Both resets fire on every DashboardToBeDisplayed value, including the first one, so
        /// stale pages from the previous dashboard are cleared before new ones are set from
        /// outside.
        /// </summary>
        private void BindReportPage(CompositeDisposable disposables)
        {
            this
                 .WhenAnyValue(vm => vm.DashboardToBeDisplayed)
                 .Select(_ => (IEnumerable<ReportPageViewModel>?)null)
                 .ObserveOn(SchedulerProvider.MainThreadScheduler)
                 .BindTo(this, t => t.ReportPages)
                 .DisposeWith(disposables);

            this
                .WhenAnyValue(vm => vm.DashboardToBeDisplayed)
                .Select(_ => (ReportPageViewModel?)null)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ReportPageBeingDisplayed)
                .DisposeWith(disposables);

            // Binds the report page picked in the picker; only this path sets
            // ReportPageToBeDisplayed.
            _lazyReportPagePickerViewModel
                .Value
                .ValueSelected
                .Select(option => option.Source)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ReportPageToBeDisplayed)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Builds a picker over a live, filtered and ascending-sorted read-only view of sourceObc.
        /// The DynamicData pipeline and the picker are both tied to the class-wide Disposables, so
        /// they outlive individual activations.
        /// </summary>
        private PickerViewModel<TOption> CreatePickerViewModel<TOption, TSource>(
            ObservableCollection<TOption> sourceObc,
            Func<ReadOnlyObservableCollection<TOption>, PickerViewModel.PickerOptions?, PickerViewModel<TOption>> viewModelFactory)
                 where TOption : SortableOption<TSource>
        {
            var placeholder = string.Empty;

            Func<string, Func<TOption, bool>> filteringFunction = (filterText) =>
            {
                // An empty filter text matches every option; otherwise the match is a
                // case-insensitive substring match on the option text.
                bool Filter(TOption option) => string.IsNullOrEmpty(filterText) ||
                                               option.Text.Contains(filterText, StringComparison.OrdinalIgnoreCase);

                return Filter;
            };

            // The filter observable starts with the empty placeholder, so every option passes
            // until another filter text is pushed.
            var filterText = new BehaviorSubject<string>(placeholder);

            sourceObc.ToObservableChangeSet()
                .Filter(filterText.Select(filteringFunction))
                .Sort(SortExpressionComparer<TOption>.Ascending(option => option.Sort))
                .Bind(out ReadOnlyObservableCollection<TOption>? filteredObc)
                .SubscribeWithExceptionHandling(this)
                .DisposeWith(Disposables);

            // Bind has filled filteredObc synchronously by this point, so the factory receives a
            // non-null collection.
            var picker = viewModelFactory(filteredObc, PickerViewModel.PickerOptions.From(placeholder,
                                                                                          setWhenValueSelected: true));

            return picker.DisposeWith(Disposables);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Returns dashboard view models on success; otherwise sets an overlay message and returns
        /// null. Each created view model is added to Disposables, so every successful fetch adds
        /// more items there.
        /// </summary>
        private async Task<IEnumerable<DashboardViewModel>?> GetDashboardsAsync()
        {
            var errorMessage = string.Empty;

            try
            {
                IEnumerable<IDashboard> dashboards = await _dashboardService.GetDashboardsAsync();

                // An empty service result is treated like an error path: it falls through to the
                // message binding and returns null, so Dashboards never holds an empty list from
                // this method.
                if (dashboards.Any())
                {
                    return dashboards.Select(d =>
                        _dashboardViewModelFactory(d).DisposeWith(Disposables)
                    ).ToList();
                }

                errorMessage = Presentation.Resources.i18n.Strings.DashboardViewerNoAvailableDashboardsOverlayMessage;
            }
            catch (Exception ex) when (ex.IsAuthenticationException())
            {
                errorMessage = Presentation.Resources.i18n.Strings.DashboardViewerAuthenticationExpiredOverlayErrorMessage;

                _ = ShowReauthenticationDialogAsync();
            }
            catch (Exception)
            {
                errorMessage = Presentation.Resources.i18n.Strings.DashboardViewerGeneralOverlayErrorMessage;
            }

            // Sets ErrorMessage through the main-thread scheduler, since this method may resume
            // off the UI thread after the await.
            Observable
                .Return(errorMessage)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ErrorMessage);

            return null;
        }

        private Task CloseDashboardViewerAsync()
        {
            EventTracker.UserEvent("Back");

            // Pops this screen with deferredViewModelDispose set to false.
            return _navigationService.PopNavigationStackAsync(deferredViewModelDispose: false);
        }

        private void PickDashboard()
        {
            EventTracker.UserEvent("Change dashboard");

            // The check reads the connectivity service's current value directly rather than the
            // subject. When offline it shows a warning snackbar and opens no picker.
            if (!HasInternetConnectionOrWarn())
            {
                return;
            }

            // The options are rebuilt just before showing the picker, so they reflect the current
            // Dashboards and the dashboard now on screen.
            UpdateDashboardPickerOptions();

            // Presented without awaiting; the picker is the same lazily created instance on every
            // call.
            _navigationService.PresentModalAsync(_lazyDashboardPickerViewModel.Value, false);
        }

        private void PickReportPage()
        {
            EventTracker.UserEvent("Change report page");

            if (!HasInternetConnectionOrWarn())
            {
                return;
            }

            // Rebuilds the options from the current ReportPages and the page being displayed; the
            // picker command's enablement ensures both are set.
            UpdateReportPagePickerOptions();

            _navigationService.PresentModalAsync(_lazyReportPagePickerViewModel.Value, false);
        }

        private Task ShowLostInternetAccessDialogAsync()
        {
            var lostInternetDialog = _dialogConfigurationFactory.CreateAcknowledgmentDialog(Presentation.Resources.i18n.Strings.DashboardViewerLostInternetAccessDialogTitle,
                                                                                            Presentation.Resources.i18n.Strings.DashboardViewerLostInternetAccessDialogMessage, "ok");

            return _dialogService.ShowAsync(lostInternetDialog);
        }
        #endregion

        #region Private members
        /// <summary>
        /// A failed parameter load is caught inside Switch, so a later return to Internet access
        /// loads the parameter again.
        /// </summary>
        private void ShowLoadParameterError(Exception ex)
        {
            if (ex.IsAuthenticationException())
            {
                ErrorMessage = Presentation.Resources.i18n.Strings.DashboardViewerAuthenticationExpiredOverlayErrorMessage;

                _ = ShowReauthenticationDialogAsync();

                return;
            }

            ErrorMessage = Presentation.Resources.i18n.Strings.DashboardViewerGeneralOverlayErrorMessage;
        }

        private void UpdateDashboardPickerOptions()
        {
            // Leaves out the dashboard on screen, matched by Id. For example, with dashboards A,
            // B, C and B displayed, the picker offers A and C.
            var options = Dashboards.Where(dashboard => dashboard.Id != DashboardToBeDisplayed.Id);

            var obc = _lazyDashboardPickerOptionsObc.Value;

            // Clears before adding so options from a previous opening don't pile up; the filtered
            // view reacts to both changes.
            obc.Clear();

            obc.AddRange(options.Select(d => new DashboardPickerOption(d)));
        }

        private void UpdateReportPagePickerOptions()
        {
            // Leaves out the page on screen, matched by Name, and any hidden page. For example,
            // pages P1 (visible, shown), P2 (hidden) and P3 (visible) leave only P3.
            var options = ReportPages.Where(reportPage => reportPage.Name != ReportPageBeingDisplayed.Name &&
                                                          reportPage.Visibility == ReportPageVisibility.Visible);

            var obc = _lazyReportPagePickerOptionsObc.Value;

            obc.Clear();

            obc.AddRange(options.Select(p => new ReportPagePickerOption(p)));
        }

        private bool HasInternetConnectionOrWarn()
        {
            if (_connectivityService.CurrentNetworkAccess == NetworkAccess.Internet)
            {
                return true;
            }

            var snackbarConfig = _snackbarMessageConfigurationFactory
                                .CreateWarningSnackbarMessage(Presentation.Resources.i18n.Strings.DashboardViewerNoInternetAccessToastErrorMessage);

            _snackbarMessageService.Show(snackbarConfig);

            return false;
        }

        /// <summary>
        /// Confirmation dialog for an expired session. Any outcome other than the cancel button
        /// signs the user out.
        /// </summary>
        private async Task ShowReauthenticationDialogAsync()
        {
            var configuration = _dialogConfigurationFactory.CreateConfirmationDialog(Presentation.Resources.i18n.Strings.AuthenticationRequiredTitle,
                                                                                     Presentation.Resources.i18n.Strings.AuthenticationRequiredMessage,
                                                                                     okButtonId: "ok",
                                                                                     cancelButtonId: "cancel");

            DialogResult result = await _dialogService.ShowAsync(configuration);

            // A null ButtonClicked makes the Id null, which is not "cancel", so dismissing the
            // dialog without a button also signs out.
            if (result.ButtonClicked?.Id != "cancel")
            {
                await _signOutService.SignOutAsync();
            }
        }
        #endregion

        #region Nested Types

        /// <summary>
        /// Immutable description of one report page. Name identifies the current page when options
        /// are built, Order gives the picker Id and sort position, and DisplayName is the shown
        /// text.
        /// </summary>
        public class ReportPageViewModel
        {
            public ReportPageViewModel(string name, int order, string displayName, ReportPageVisibility visibility)
            {
                Name = name;

                Order = order;

                DisplayName = displayName;

                Visibility = visibility;
            }

            public string Name { get; }

            public int Order { get; }

            public string DisplayName { get; }

            public ReportPageVisibility Visibility { get; }
        }

        /// <summary>
        /// Picker option carrying a sort key and the source object it stands for. Source is
        /// internal, so pickers outside the assembly see only Id, Text and Sort.
        /// </summary>
        public abstract class SortableOption<TSource> : BaseOptionViewModel
        {
            public SortableOption(string id, string text, int sort, TSource source)
            {
                Id = id;

                Text = text;

                Sort = sort;

                Source = source;
            }

            public override string Id { get; }

            public override string Text { get; }

            public int Sort { get; }

            internal TSource Source { get; }

            public override string ToString() => Text;
        }

        /// <summary>
        /// Uses the dashboard's Id, Title and Sort. The selected option is mapped back to a
        /// dashboard by that Id in BindDashboard.
        /// </summary>
        public class DashboardPickerOption : SortableOption<DashboardViewModel>
        {
            public DashboardPickerOption(DashboardViewModel source) : base(source.Id, source.Title, source.Sort, source)
            {

            }
        }

        /// <summary>
        /// Uses Order both as the sort key and, as a string, as the Id. For example, Order 2 gives
        /// Id "2" and Sort 2.
        /// </summary>
        public class ReportPagePickerOption : SortableOption<ReportPageViewModel>
        {
            public ReportPagePickerOption(ReportPageViewModel source) : base(source.Order.ToString(), source.DisplayName, source.Order, source)
            {
            }
        }

        /// <summary>
        /// Per-instance settings for the viewer. A set Dashboard is preferred by Id when the
        /// automatic choice is made in BindDashboard.
        /// </summary>
        public readonly struct DashboardViewerOptions
        {
            public DashboardViewerOptions(IDashboard? dashboard)
            {
                Dashboard = dashboard;
            }

            public IDashboard? Dashboard { get; }

            public static DashboardViewerOptions Default() => From(null);

            public static DashboardViewerOptions From(IDashboard? dashboard = null) => new DashboardViewerOptions(dashboard);
        }

        /// <summary>
        /// Only Visible pages are offered in the report page picker.
        /// </summary>
        public enum ReportPageVisibility
        {
            Visible,
            Hidden,
        }

        #endregion
    }
}
