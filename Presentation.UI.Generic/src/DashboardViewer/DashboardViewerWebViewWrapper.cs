/*
 * Connects a dashboard viewer view model to a JavaScript page hosted in a web view. InitAsync
 * wires reactive bindings in two directions. View-model changes are serialized to camel-case JSON
 * and pushed into the page with EvaluateJavaScriptAsync, while named JS messages from the page are
 * deserialized and written back onto the view model. Most pushes wait for the page's
 * "DashboardViewerInitialized" message, which InitDashboardViewerAsync forwards into a replay
 * subject after loading the page. Failures are logged and, except for ObjectDisposedException in
 * the init paths, reported through the view model's RenderingExceptionObserver.
 */
namespace Presentation.UI.Generic.DashboardViewer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Reactive.Threading.Tasks;
    using System.Threading.Tasks;

    using Business.Contract.Model.Dashboard;

    using Common.Contract.Logger;
    using Common.Extension;
    using Common.Reactive.Contract.Provider;
    using Common.Reactive.Extensions;

    using ApplicationService.Contract.UI;

    using Presentation.ViewModel.DashboardViewer;
    using Presentation.UI.Generic.Contract.DashboardViewer;
    using Presentation.UI.Generic.Contract.WebView;

    using IJsMessage = Presentation.UI.Generic.Contract.WebView.IJsMessage;
    using ApplicationService.Contract.Device;
    using Exceptions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Linq;
    using Newtonsoft.Json.Serialization;
    using Common.Reactive;
    using ReactiveUI;

    public class DashboardViewerWebViewWrapper : DisposableReactiveObject
    {
        /// <summary>
        /// Shared by Serialize and DeserializeJsMessage: property names become camel case
        /// (ZoomLevel is written as "zoomLevel"), null members are left out of the output, and
        /// enums are written as their names rather than numbers.
        /// </summary>
        private static readonly JsonSerializerSettings CamelCaseNames = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            Converters = { new StringEnumConverter() }
        };

        private readonly ILogger _logger;
        private readonly DashboardViewerViewModel _dashboardViewerViewModel;
        private readonly IDashboardViewerWebViewDelegate _dashboardViewerWebViewDelegate;
        private readonly ISchedulerProvider _schedulerProvider;
        /// <summary>
        /// Created without a buffer size, so it replays every Unit it has received to each new
        /// subscriber; a CombineLatest binding set up after the page reported initialization still
        /// gets the signal.
        /// </summary>
        private readonly ReplaySubject<Unit> _viewerInitializedEventListener;
        /// <summary>
        /// Holds the binding set of the latest InitAsync call; assigning a new set disposes the
        /// previous one, so calling InitAsync again replaces the bindings instead of stacking them.
        /// </summary>
        private readonly SerialDisposable _bindingSerialDisposables;

        public DashboardViewerWebViewWrapper(
            ILogger logger,
            DashboardViewerViewModel dashboardViewerViewModel,
            IDashboardViewerWebViewDelegate dashboardViewerWebViewDelegate,
            ISchedulerProvider schedulerProvider)
        {
            _logger = logger;
            _dashboardViewerViewModel = dashboardViewerViewModel;
            // Every delegate call in this class goes through this wrapper, which is given an
            // observer that logs WebViewDisposedException at debug level.
            _dashboardViewerWebViewDelegate =
                new DashboardViewerWebViewDelegateWebViewDisposedExceptionCatcherDecorator(
                    dashboardViewerWebViewDelegate,
                    Observer.Create<WebViewDisposedException>(ex => _logger.Debug(ex.ToString())));
            _schedulerProvider = schedulerProvider;
            // Both are added to the inherited Disposables collection, so they are disposed along
            // with this wrapper.
            _bindingSerialDisposables = new SerialDisposable().DisposeWith(Disposables);
            _viewerInitializedEventListener = new ReplaySubject<Unit>().DisposeWith(Disposables);
            // Exposed only as IObservable so outside code can subscribe but cannot raise the
            // signal.
            ViewerInitializedEventNotifier = _viewerInitializedEventListener;
        }

        public IObservable<Unit> ViewerInitializedEventNotifier { get; private set; }

        /// <summary>
        /// Gives WhenAnyValue expressions a member path rooted at this object, such as
        /// w.ViewModel.ZoomLevel.
        /// </summary>
        private DashboardViewerViewModel ViewModel => _dashboardViewerViewModel;

        /// <summary>
        /// All work happens in the subscriptions; the method itself runs synchronously and returns
        /// an already completed task. An exception while wiring is logged if it is an
        /// ObjectDisposedException and otherwise sent to HandleRenderingException.
        /// </summary>
        public Task InitAsync()
        {
            try
            {
                var bindingCompositeDisposable = new CompositeDisposable();
                _bindingSerialDisposables.Disposable = bindingCompositeDisposable;

                // Every non-null DashboardViewerParameter value starts a full page load. The async
                // lambda catches its own exceptions because Subscribe cannot observe exceptions
                // thrown after the first await.
                this
                    .WhenAnyValue(w => w.ViewModel.DashboardViewerParameter)
                    .Where(x => x != null)
                    .Subscribe(async _ =>
                    {
                        try
                        {
                            await this.InitDashboardViewerAsync();
                        }
                        catch (ObjectDisposedException ex)
                        {
                            _logger.Error(ex);
                        }
                        catch (Exception ex)
                        {
                            this.HandleRenderingException(ex);
                        }
                    })
                    .DisposeWith(bindingCompositeDisposable);

                // Reload requests from the view model are only logged by this binding.
                this.WhenAnyObservable(x => x.ViewModel.ReloadDashboardViewer)
                    .Subscribe(_ =>
                    {
                        _logger.Info("DashboardViewer reloading initiated...");
                    })
                    .DisposeWith(bindingCompositeDisposable);

                // Dashboard has to be passed to web control
                this
                    .WhenAnyValue(w => w.ViewModel.DashboardToBeDisplayed)
                    .WhenNotNull()
                    .CombineLatest(
                        this.ViewerInitializedEventNotifier,
                        (dashboard, _) => dashboard)
                    .ObserveOn(_schedulerProvider.MainThreadScheduler)
                    .Subscribe(async dashboard =>
                    {
                        // CombineLatest emits only after both the dashboard and the initialized
                        // signal have produced a value. A dashboard set before the page is ready
                        // therefore waits, and each later initialized message sends the latest
                        // dashboard again. ReportPages is cleared first; the new list arrives only
                        // through the AvailableReportPagesChanged handler below.
                        var dashPayload = this.ConverDashboard(dashboard);
                        var json = this.Serialize(dashPayload);
                        this.ViewModel.ReportPages = null;
                        await _dashboardViewerWebViewDelegate.EvaluateJavaScriptAsync(
                            $"window.talreren.dashboard.setDashboard( {json} )");
                    })
                    .DisposeWith(bindingCompositeDisposable);

                // ReportPage to be displayed has to be passed to web control
                this
                    .WhenAnyValue(w => w.ViewModel.ReportPageToBeDisplayed)
                    .WhenNotNull()
                    .CombineLatest(
                        this.ViewerInitializedEventNotifier,
                        (page, _) => page)
                    .ObserveOn(_schedulerProvider.MainThreadScheduler)
                    .Subscribe(async page =>
                    {
                        // With camel-case settings the payload is sent as {"page": ...}.
                        var pagePayload = new
                        {
                            Page = page,
                        };
                        var json = this.Serialize(pagePayload);
                        await _dashboardViewerWebViewDelegate.EvaluateJavaScriptAsync(
                            $"window.talreren.dashboard.setPage( {json} )");
                    })
                    .DisposeWith(bindingCompositeDisposable);

                // There is no null filter here; UIStyle.Unknown values reach SetUIStyleAsync,
                // which ignores them.
                this
                    .WhenAnyValue(w => w.ViewModel.AppUIStyle)
                    .CombineLatest(this.ViewerInitializedEventNotifier, (uiStyle, _) => uiStyle)
                    .ObserveOn(_schedulerProvider.MainThreadScheduler)
                    .Subscribe(async uiStyle => { await this.SetUIStyleAsync(uiStyle); })
                    .DisposeWith(bindingCompositeDisposable);

                // Only DashboardMode.Mobile sends true; every other mode sends false.
                this
                    .WhenAnyValue(w => w.ViewModel.DashboardMode)
                    .CombineLatest(
                        this.ViewerInitializedEventNotifier,
                        (dashboardMode, _) => dashboardMode)
                    .ObserveOn(_schedulerProvider.MainThreadScheduler)
                    .Subscribe(async dashboardMode => { await this.SetIsMobileView(dashboardMode == DashboardMode.Mobile); })
                    .DisposeWith(bindingCompositeDisposable);

                // Throttle passes a value only after ZoomLevel has stayed unchanged for 250 ms:
                // 1.0, 1.1 and 1.2 set within 100 ms send only 1.2. Unlike the bindings above,
                // this one is not combined with the initialized signal.
                this
                    .WhenAnyValue(w => w.ViewModel.ZoomLevel)
                    .Where(x => x.HasValue)
                    .Select(x => x.Value)
                    .Throttle(TimeSpan.FromMilliseconds(250))
                    .ObserveOn(_schedulerProvider.MainThreadScheduler)
                    .Subscribe(async zoomLevel => { await this.SetZoomLevelAsync(zoomLevel); })
                    .DisposeWith(bindingCompositeDisposable);

                // The message data is expected to be a JSON array of page objects. Parsing errors
                // go to HandleRenderingException so a bad message does not end the subscription.
                _dashboardViewerWebViewDelegate
                    .JsMessages("AvailableReportPagesChanged")
                    .ObserveOn(_schedulerProvider.MainThreadScheduler)
                    .Subscribe((reportPages) =>
                    {
                        // Page lists are applied only while the current dashboard is a report;
                        // otherwise the message is dropped.
                        if (this.ViewModel.DashboardToBeDisplayed.IsReport)
                        {
                            try
                            {
                                var jsonReportPages = reportPages.Data;
                                this._logger.Debug(jsonReportPages);
                                var viewModelPages = this.ConvertJsonToMultipleViewModelReportPages(jsonReportPages);
                                this.ViewModel.ReportPages = viewModelPages;
                            }
                            catch (Exception ex)
                            {
                                this.HandleRenderingException(ex);
                            }
                        }
                    })
                    .DisposeWith(bindingCompositeDisposable);

                // DeserializeJsMessage returns null for a null or empty payload, and the later
                // Where drops it, so the flag is written only for real data.
                _dashboardViewerWebViewDelegate
                    .JsMessages("PinchZoomEnabledChanged")
                    .Where(d => d != null)
                    .Select(DeserializeJsMessage<DashboardInfo>)
                    .ObserveOn(_schedulerProvider.MainThreadScheduler)
                    .Where(dashboardInfo => dashboardInfo != null)
                    .Subscribe((dashboardInfo) =>
                    {
                        // Missing JSON fields deserialize to false, so a message without
                        // "pinchZoomEnabled" turns pinch zoom off.
                        this.ViewModel.PinchZoomEnabled = dashboardInfo.PinchZoomEnabledView;
                    })
                    .DisposeWith(bindingCompositeDisposable);

                _dashboardViewerWebViewDelegate
                    .JsMessages("HasMobileViewChanged")
                    .Where(d => d != null)
                    .Select(DeserializeJsMessage<DashboardInfo>)
                    .ObserveOn(_schedulerProvider.MainThreadScheduler)
                    .Where(dashboardInfo => dashboardInfo != null)
                    .Subscribe((dashboardInfo) =>
                    {
                        this.ViewModel.CanChangeDashboardMode = dashboardInfo.HasMobileView;
                    })
                    .DisposeWith(bindingCompositeDisposable);

                // Messages without data, or with data that cannot be read, are skipped so this
                // binding stays alive.
                _dashboardViewerWebViewDelegate
                    .JsMessages("ReportPageChanged")
                    .Select(msg => msg?.Data)
                    .Where(data => !string.IsNullOrEmpty(data))
                    .Select(data =>
                    {
                        try
                        {
                            return this.ConvertJsonToSingleViewModelReportPage(data);
                        }
                        catch (JsonException ex)
                        {
                            _logger.Error(ex);
                            return null;
                        }
                    })
                    .Where(page => page != null)
                    .ObserveOn(_schedulerProvider.MainThreadScheduler)
                    .BindTo(
                        this,
                        v => v.ViewModel.ReportPageBeingDisplayed)
                    .DisposeWith(bindingCompositeDisposable);

                // No null filter follows the deserialization, so a message with empty data sets
                // CameraInfo to null. The zoom kept here is reapplied by InitDashboardViewerAsync
                // after a reload.
                _dashboardViewerWebViewDelegate
                    .JsMessages("DashboardViewerCameraChange")
                    .Where(d => d != null)
                    .Select(DeserializeJsMessage<CameraInfo>)
                    .ObserveOn(_schedulerProvider.MainThreadScheduler)
                    .Subscribe(d => ViewModel.CameraInfo = d)
                    .DisposeWith(bindingCompositeDisposable);

                // Only WebViewRenderingException is forwarded; other exceptions from the delegate
                // are ignored by this subscription.
                _dashboardViewerWebViewDelegate.Exceptions
                    .Subscribe((ex) =>
                    {
                        if (ex is WebViewRenderingException)
                        {
                            this.HandleRenderingException(ex);
                        }
                    })
                    .DisposeWith(bindingCompositeDisposable);
            }
            catch (ObjectDisposedException ex)
            {
                _logger.Error(ex);
            }
            catch (Exception ex)
            {
                this.HandleRenderingException(ex);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Portrait is sent as setOrientation( {"orientation":"portrait"} ); unmatched enum values
        /// send an empty string.
        /// </summary>
        public async Task SetOrientation(DisplayOrientation orientation)
        {
            _logger.Debug($"Set orientation {orientation}");
            var parameters = new { Orientation = Convert(orientation) };
            var json = this.Serialize(parameters);

            await _dashboardViewerWebViewDelegate.EvaluateJavaScriptAsync(
                $"window.talreren.dashboard.setOrientation( {json} )");
        }

        /// <summary>
        /// A zoom level of 1.5 is sent as setZoom( {"zoomLevel":1.5} ).
        /// </summary>
        public async Task SetZoomLevelAsync(double zoomLevel)
        {
            _logger.Debug($"Set zoomLevel {zoomLevel}");
            var parameters = new { ZoomLevel = zoomLevel };
            var json = this.Serialize(parameters);

            await _dashboardViewerWebViewDelegate.EvaluateJavaScriptAsync(
                $"window.talreren.dashboard.setZoom( {json} )");
        }

        /// <summary>
        /// Unknown sends nothing; Convert maps Dark to "dark" and every other style to "light".
        /// </summary>
        public async Task SetUIStyleAsync(UIStyle uiStyle)
        {
            if (uiStyle == UIStyle.Unknown)
            {
                return;
            }

            _logger.Debug($"Set uiStyle {uiStyle}");
            var parameters = new { Theme = Convert(uiStyle) };
            var json = this.Serialize(parameters);

            await _dashboardViewerWebViewDelegate.EvaluateJavaScriptAsync(
                $"window.talreren.dashboard.setTheme( {json} )");
        }

        /// <summary>
        /// Order matters: both listeners for the initialized message are attached before the web
        /// view is loaded and the scripts run. A message raised during those awaits is therefore
        /// already being listened for.
        /// </summary>
        private async Task InitDashboardViewerAsync()
        {
            _logger.Debug("Initialize dashboard viewer.");

            var initParameter = this.CreateDashboardViewerInitializationParameter();
            var json = this.Serialize(initParameter);

            // Forwards every initialized message into the replay subject, which triggers the
            // CombineLatest bindings in InitAsync. This subscription belongs to the wrapper's
            // lifetime, not to the binding set.
            _dashboardViewerWebViewDelegate.JsMessages("DashboardViewerInitialized")
                .Select(_ => Unit.Default)
                .Subscribe(_viewerInitializedEventListener)
                .DisposeWith(this.Disposables);

            // ToTask subscribes at once; the task completes with the first initialized message and
            // is awaited only after the page has been told to load.
            var viewerInitialized = _dashboardViewerWebViewDelegate.JsMessages("DashboardViewerInitialized")
                .FirstAsync()
                .ToTask();

            await _dashboardViewerWebViewDelegate
                .InitDashboardViewerWebViewAsync();

            // Load content
            await _dashboardViewerWebViewDelegate
                .EvaluateJavaScriptAsync("setDashboardViewerEventHandler()");
            // The event handler is registered before initAll so that the page's events, including
            // the initialized message, can reach the host.
            await _dashboardViewerWebViewDelegate
                .EvaluateJavaScriptAsync($"initAll( {json} )");

            // Wait until loading is finished
            await viewerInitialized;

            // Restores the last zoom the page reported through DashboardViewerCameraChange.
            if (this.ViewModel.CameraInfo != null)
            {
                await SetZoomLevelAsync(this.ViewModel.CameraInfo.Zoom);
            }
        }

        /// <summary>
        /// Sends {"isMobileView":true|false} and then resets the native zoom scale of the web view.
        /// </summary>
        private async Task SetIsMobileView(bool isMobileView)
        {
            _logger.Debug($"Set is mobile view {isMobileView}");
            var parameter = new { IsMobileView = isMobileView };
            var json = this.Serialize(parameter);

            await _dashboardViewerWebViewDelegate.EvaluateJavaScriptAsync(
                $"window.talreren.dashboard.setMobileView( {json} )");

            // fixes phone dashboard gets clipped
            _dashboardViewerWebViewDelegate.SetZoomScale(1);
        }

        /// <summary>
        /// Called only after InitAsync has filtered out a null DashboardViewerParameter. The six
        /// fields are serialized in camel case, for example apiBaseUrl and currentUserTeams.
        /// </summary>
        private object CreateDashboardViewerInitializationParameter()
        {
            var p = this.ViewModel.DashboardViewerParameter;
            return new { p.ApiBaseUrl, p.DashboardAccessToken, p.OAuthClientId, p.CurrentProject, p.CurrentUser, p.CurrentUserTeams };
        }

        private IEnumerable<DashboardViewerViewModel.ReportPageViewModel> ConvertJsonToMultipleViewModelReportPages(
            string json)
        {
            // Each array element is parsed as a JObject and then converted; ToList forces the
            // conversion here, so errors are thrown inside the caller's try block. JSON that is
            // not an array throws.
            return JsonConvert.DeserializeObject<IEnumerable<JObject>>(json)
                .Select(jObj => jObj.ToObject<DashboardViewerViewModel.ReportPageViewModel>())
                .ToList();
        }

        private DashboardViewerViewModel.ReportPageViewModel ConvertJsonToSingleViewModelReportPage(string json)
        {
            // Uses default settings rather than CamelCaseNames; Json.NET matches property names
            // without regard to case here. A JSON null gives null, which the caller filters out.
            return JsonConvert.DeserializeObject<DashboardViewerViewModel.ReportPageViewModel>(json);
        }

        private object ConverDashboard(DashboardViewModel dashboard)
        {
            // Attributes and ExternalMeta hold JSON text. Parsing them makes the payload embed
            // them as JSON structures instead of quoted strings.
            var dashPayload = new
            {
                dashboard.Id,
                dashboard.Sort,
                dashboard.Title,
                Type = this.ConvertDashboardType(dashboard.Type),
                dashboard.ExternalReference,
                Attributes = JsonConvert.DeserializeObject(dashboard.Attributes),
                ExternalMeta = JsonConvert.DeserializeObject(dashboard.ExternalMeta),
            };

            return dashPayload;
        }

        private string ConvertDashboardType(DashboardType dashboardType)
        {
            // Any dashboard type not listed maps to an empty string.
            switch (dashboardType)
            {
                case DashboardType.IFrame: return "iframe";
                case DashboardType.PowerBIDashboard: return "powerBIDashboard";
                case DashboardType.PowerBIReport: return "powerBIReport";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Every payload passed to page scripts goes through this method, so all of them use the
        /// same camel-case settings.
        /// </summary>
        private string Serialize(object toBeSerialized)
        {
            return JsonConvert.SerializeObject(toBeSerialized, CamelCaseNames);
        }

        /// <summary>
        /// Returns default(T) for a null message or empty data; for the class types used here that
        /// is null, which callers check for.
        /// </summary>
        private T DeserializeJsMessage<T>(IJsMessage jsonMessage)
        {
            var json = jsonMessage?.Data;
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }

            _logger.Trace("DeserializeJsMessage: json --> " + json);

            return JsonConvert.DeserializeObject<T>(json, CamelCaseNames);
        }

        private static string Convert(DisplayOrientation orientation)
        {
            switch (orientation)
            {
                case DisplayOrientation.Landscape:
                    return "landscape";
                case DisplayOrientation.Portrait:
                    return "portrait";
                default:
                    return string.Empty;
            }
        }

        private static string Convert(UIStyle uiStyle)
        {
            if (uiStyle == UIStyle.Dark)
            {
                return "dark";
            }

            return "light";
        }

        /// <summary>
        /// Logs the exception first. It then wraps a WebViewRenderingException in a
        /// ViewerControlRenderingException, keeping the original as the inner exception; all other
        /// exceptions are passed to the view model unchanged.
        /// </summary>
        private void HandleRenderingException(Exception e)
        {
            _logger.Error(e);

            var ex = e as WebViewRenderingException;
            if (ex != null)
            {
                e = new ViewerControlRenderingException(ex.Message, ex);
            }

            this.ViewModel.RenderingExceptionObserver.OnNext(e);
        }

        /// <summary>
        /// One type serves both the HasMobileViewChanged and PinchZoomEnabledChanged messages; each
        /// handler reads only its own flag.
        /// </summary>
        private class DashboardInfo
        {
            [JsonProperty(PropertyName = "hasMobileView")]
            public bool HasMobileView { get; set; }

            [JsonProperty(PropertyName = "pinchZoomEnabled")]
            public bool PinchZoomEnabledView { get; set; }
        }

        /// <summary>
        /// Implements IDashboardViewerCameraInfo so that a deserialized instance can be assigned
        /// straight to ViewModel.CameraInfo.
        /// </summary>
        private class CameraInfo : IDashboardViewerCameraInfo
        {
            [JsonProperty(PropertyName = "zoom")]
            public double Zoom { get; set; }
        }

        /// <summary>
        /// Adds the two dashboard-specific delegate members to the generic decorator, sending each
        /// call to the inner delegate through the base class's execute helpers.
        /// </summary>
        private class DashboardViewerWebViewDelegateWebViewDisposedExceptionCatcherDecorator :
            WebViewDelegateWebViewDisposedExceptionCatcherDecorator<IDashboardViewerWebViewDelegate>
            , IDashboardViewerWebViewDelegate
        {
            public DashboardViewerWebViewDelegateWebViewDisposedExceptionCatcherDecorator(
                IDashboardViewerWebViewDelegate innerWebViewDelegate,
                IObserver<WebViewDisposedException> webViewDisposedExceptionObserver = null)
                : base(innerWebViewDelegate, webViewDisposedExceptionObserver)
            {
            }

            public Task InitDashboardViewerWebViewAsync() =>
                this.ExecuteAndReturnCatchingObjectDisposedExceptionAsync(
                    () => this.WebViewDelegate.InitDashboardViewerWebViewAsync());

            public void SetZoomScale(float zoomScale) =>
                this.ExecuteCatchingObjectDisposedException(() => this.WebViewDelegate.SetZoomScale(zoomScale));
        }
    }
}
