/*
 * Drives a JavaScript plan viewer hosted in a web view by serializing data to JSON and passing it
 * as arguments to script calls through a wrapped web-view delegate. Drawing, location, padding,
 * camera and centering updates each become one script call, and most of them catch failures and
 * hand them to HandleRenderingException. Six private dirty flags are merged into one throttled
 * observable that reports on the main-thread scheduler. Legend images are requested by script and
 * returned through a stored TaskCompletionSource. The drawing's temporary file and several
 * subscriptions belong to the wrapper's Disposables and are released when it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Notification;
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Newtonsoft.Json;
using Presentation.Contract.Provider;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.UI.Generic.Contract.PlanViewer;
using Common.Drawing;
using Common.Extension.Collection;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using LocationHighlightedStateSession = Presentation.ViewModel.PlanViewer.Control.Session.LocationHighlightedStateSession;
using IssueHighlightedStateSession = Presentation.ViewModel.PlanViewer.Control.Session.IssueHighlightedStateSession;
using IFormTemplateInfo = Presentation.Contract.Provider.IFormTemplateInfo;
using Presentation.Extension;
using Presentation.UI.Generic.Contract.WebView;
using Common.Reactive;
using Presentation.ViewModel.PlanViewer.Control.Session;

namespace Presentation.UI.Generic.PlanViewer.Control
{
    public partial class PlanViewerWebViewWrapper : DisposableReactiveObject, IPlanViewerLegendImageProvider
    {
        #region Constants

        private const int _itemBatchSize = 100;

        #endregion

        #region Members

        private readonly ILogger _logger;
        private readonly IPlanViewerWebViewDelegate _webViewDelegate;
        private readonly IFileService _fileService;
        private readonly IImageService _imageService;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly PlanViewerControlViewModel _planViewerControlViewModel;
        private Popover _itemLastPopover;
        private Popover _locationLastPopover;
        private readonly IObservable<bool> _isDirtyObservable;
        /// <summary>
        /// Starts with null and is registered with Disposables in the constructor, so it is
        /// disposed together with the wrapper.
        /// </summary>
        private readonly BehaviorSubject<string> _loadedDrawingSubject;

        #region Disposables

        /// <summary>
        /// Holds the temporary file of the drawing that is currently shown. A SerialDisposable
        /// disposes its previous value whenever a new one is assigned, so each new drawing releases
        /// the old file.
        /// </summary>
        private readonly SerialDisposable _drawingFileSerialDisposable;
        private readonly SerialDisposable _bindingSerialDisposables;
        #endregion

        #region Legend Generation

        /// <summary>
        /// The pending legend request, if there is one. GenerateLegendImagesAsync replaces it on
        /// each call, so at most one request is tracked at a time.
        /// </summary>
        private TaskCompletionSource<IEnumerable<ILegendImage>> _legendGenerationTaskCompletionSource;

        #endregion

        #endregion

        #region Constructors

        public PlanViewerWebViewWrapper(
            ILogger logger,
            PlanViewerControlViewModel planViewerControlViewModel,
            IPlanViewerWebViewDelegate webViewDelegate,
            IFileService fileService,
            IImageService imageService,
            ISchedulerProvider schedulerProvider)
        {
            // Each dependency is checked before any field is assigned, so a null argument stops
            // construction before anything is stored.
            logger.AssertNotNull(nameof(logger));
            planViewerControlViewModel.AssertNotNull(nameof(planViewerControlViewModel));
            webViewDelegate.AssertNotNull(nameof(webViewDelegate));
            fileService.AssertNotNull(nameof(fileService));
            imageService.AssertNotNull(nameof(imageService));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));

            _logger = logger;
            _planViewerControlViewModel = planViewerControlViewModel;
            // Every script call goes through this decorator. A WebViewDisposedException it reports
            // is only written to the debug log.
            _webViewDelegate = new PlanViewerWebViewDelegateWebViewDisposedExceptionCatcherDecorator(webViewDelegate,
                Observer.Create<WebViewDisposedException>(ex =>
                {
                    _logger.Debug(ex.ToString());
                }));
            _fileService = fileService;
            _imageService = imageService;
            _schedulerProvider = schedulerProvider;
            // DisposeWith registers each of these objects with Disposables, so the subscriptions,
            // the temporary file and the subject end when the wrapper is disposed.
            _bindingSerialDisposables = new SerialDisposable().DisposeWith(Disposables);
            _drawingFileSerialDisposable = new SerialDisposable().DisposeWith(Disposables);
            _loadedDrawingSubject = new BehaviorSubject<string>(null).DisposeWith(Disposables);

            // Throttle waits for 50 ms with no new value before passing one on, so a burst of flag
            // changes yields one result. For example, DrawingIsDirty and then LocationsAreDirty
            // turning true within 50 ms emits a single true. DistinctUntilChanged then drops a
            // value that matches the previous one. Throttle emits on a timer scheduler, which is
            // why ObserveOn moves delivery to the main thread. There is no Publish, so each
            // subscriber builds its own pipeline and receives its own first value after 50 ms.
            _isDirtyObservable = this
                .WhenAnyValue(
                    x => x.DrawingIsDirty,
                    x => x.DrillDownsAreDirty,
                    x => x.IssuesAreDirty,
                    x => x.LocationsAreDirty,
                    x => x.ProcessesAreDirty,
                    x => x.CameraCenterIsDirty,
                    (d, dd, i, l, p, c) => d | dd | i | l | p | c) // combine all dirtiness flags to mark as "dirty" if any of them are true
                .Throttle(TimeSpan.FromMilliseconds(50))
                .DistinctUntilChanged()
                .Do(d =>
                {
                    // This runs before ObserveOn, so the trace is written on the throttle's thread
                    // and not on the main thread.
                    _logger.Trace($"PlanViewer is marked as {(d ? "" : "not ")}dirty");
                })
                .ObserveOn(_schedulerProvider.MainThreadScheduler);
        }
        #endregion

        /// <summary>
        /// View Model for plan viewer which should set settings for
        /// plan viewer and render coordinates
        /// </summary>
        public PlanViewerControlViewModel ViewModel => _planViewerControlViewModel;

        /// <inheritdoc />
        public bool IsDisposed => base.IsDisposed;

        public Popover SelectedItemsLastPopover => _itemLastPopover;

        public Popover SelectedLocationLastPopover => _locationLastPopover;

        #region Properties

        /// <summary>
        /// Mark if plan viewer web view is ready
        /// </summary>
        [Reactive]
        public bool IsPlanViewerWebViewReady { get; private set; }

        /// <summary>
        /// Mark if plan is initialized
        /// </summary>
        [Reactive]
        public bool IsInitialized { get; private set; }

        #endregion

        #region Initialize

        /// <summary>
        /// Initialize the plan viewer web view
        /// </summary>
        public async Task InitAsync()
        {
            await InitializeViewAsync();
        }


        /// <summary>
        /// Each step is awaited before the next starts, so the web view is set up first, then
        /// initializePlanViewer runs, then setPlanViewerEventHandler runs.
        /// </summary>
        private async Task InitPlanViewerAsync()
        {

            await _webViewDelegate.InitPlanViewerWebViewAsync();
            await _webViewDelegate.EvaluateJavaScriptAsync("initializePlanViewer()");
            await _webViewDelegate.EvaluateJavaScriptAsync("setPlanViewerEventHandler()");

        }

        #endregion

        #region Remove Items

        public async Task<bool> RemoveSelectedObjectsAsync(bool force = false)
        {
            // Outside Browsing mode the method returns false without touching the web view, unless
            // force is true. The false return lets callers tell that nothing was removed.
            if (ViewModel.Mode != PlanViewerControlViewModel.PlanViewerMode.Browsing && !force)
            {
                return false;
            }

            await _webViewDelegate.EvaluateJavaScriptAsync("removeSelectedObjects()");

            return true;
        }

        public async Task<bool> RemoveHighlightedAndSelectedObjectsAsync(bool force = false)
        {
            if (ViewModel.Mode != PlanViewerControlViewModel.PlanViewerMode.Browsing && !force)
            {
                return false;
            }

            await _webViewDelegate.EvaluateJavaScriptAsync("removeHighlightedAndSelectedObjects()");

            return true;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Set drawing padding around plan to give 
        /// a buffer around position so items are not
        /// rendered exactly on the far side of a plan
        /// 
        /// Units are specified in drawing pixel coordinate.
        /// </summary>
        /// <param name="left">pixel amount to pad left of the screen</param>
        /// <param name="top">pixel amount to pad top of the screen</param>
        /// <param name="right">pixel amount to pad right of the screen</param>
        /// <param name="bottom">pixel amount to pad bottom of the screen</param>
        public async Task SetDrawingPaddingAsync(double left, double top, double right, double bottom)
        {
            _logger.Debug("Setting drawing padding...");
            try
            {
                // The padding goes out as one anonymous object holding all four values, so the
                // script receives the sides together in a single call.
                var paddingStr = Serialize(new { Left = left, Top = top, Right = right, Bottom = bottom });

                // In the interpolated string, doubled braces are literal braces, so the script
                // receives an object literal with a padding property that holds the serialized
                // values.
                await _webViewDelegate.EvaluateJavaScriptAsync($"window.talreren.planViewer.setPadding({{ padding : {paddingStr} }});");
            }
            catch (Exception e)
            {
                HandleRenderingException(e);
            }
        }

        #endregion

        /// <inheritdoc />
        public IObservable<bool> IsDirty => _isDirtyObservable;

        #region Dirty

        /// <summary>
        /// Indicator if drawing is marked as dirty
        /// </summary>
        [Reactive]
        private bool DrawingIsDirty { get; set; }

        /// <summary>
        /// Indicator if locations are marked as dirty
        /// </summary>
        [Reactive]
        private bool LocationsAreDirty { get; set; }

        /// <summary>
        /// Indicator if issues are marked as dirty
        /// </summary>
        [Reactive]
        private bool IssuesAreDirty { get; set; }

        /// <summary>
        /// Indicator if processes are marked as dirty
        /// </summary>
        [Reactive]
        private bool ProcessesAreDirty { get; set; }

        /// <summary>
        /// Indicator if drill downs are marked as dirty
        /// </summary>
        [Reactive]
        private bool DrillDownsAreDirty { get; set; }

        /// <summary>
        /// Like the other flags, a change here feeds the combined IsDirty value through
        /// WhenAnyValue in the constructor.
        /// </summary>
        [Reactive]
        private bool CameraCenterIsDirty { get; set; }

        #endregion

        #region Helpers

        public async Task<PointD> ProjectCoordinatesOnDeviceViewAsync(PointD coor)
        {
            // The script result is cast to a dictionary. A result of any other type becomes null
            // and falls through to the default return. ConfigureAwait(false) lets the rest of the
            // method run off the calling context.
            var converted =
                await _webViewDelegate.EvaluateJavaScriptAsync($"calculatePopoverPosition({Serialize(new { X = coor.X, Y = coor.Y })})").ConfigureAwait(false) as IDictionary<string, object>;

            if (converted != null && converted.TryGetValue("X", out var x) && converted.TryGetValue("Y", out var y))
            {
                // Float permits a leading sign, a decimal point and an exponent, so "-12.5" and
                // "1E3" both parse.
                // Invariant culture makes "." the decimal separator whatever the device locale, so
                // "12.5" parses as 12.5.
                if (double.TryParse(Convert.ToString(x, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var parsedX))

                    if (double.TryParse(Convert.ToString(y, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var parsedY))

                        return new PointD(parsedX, parsedY);
            }

            // This value is returned when the result is missing, is not a dictionary, lacks X or
            // Y, or either value fails to parse.
            return default(PointD);
        }

        public async Task<IEnumerable<ILegendImage>> GenerateLegendImagesAsync(IEnumerable<IIssueTemplateInfo> issueTemplates, IEnumerable<IProcessTemplateInfo> processTemplates, IEnumerable<IFormTemplateInfo> formTemplateInfos)
        {
            var tcs = new TaskCompletionSource<IEnumerable<ILegendImage>>();
            // Only the most recent request is remembered. If a second call starts before the first
            // finishes, the earlier request is cancelled. Whatever completes this
            // source decides which caller gets the result.
            _legendGenerationTaskCompletionSource?.TrySetCanceled();
            // The field is set before the script call, so a reply that arrives while the script is
            // still being sent finds this source.
            _legendGenerationTaskCompletionSource = tcs;
            // Each template is converted and serialized separately, so the script gets three
            // arrays under issueTemplates, processTemplates and formTemplates.
            var serializedIssueTemplates = Serialize(issueTemplates.Select(ConvertIssueTemplateInfo));
            var serializedProcessTemplates = Serialize(processTemplates.Select(ConvertProcessTemplateInfo));
            var serializedFormTemplates = Serialize(formTemplateInfos.Select(ConvertFormTemplateInfo));
            await _webViewDelegate.EvaluateJavaScriptAsync($"generateLegendImages({{ \"issueTemplates\": {serializedIssueTemplates}, \"processTemplates\": {serializedProcessTemplates}, \"formTemplates\": {serializedFormTemplates}}})");
            // Finishing the script call does not finish this method. It resumes only when tcs is
            // completed, or cancelled by a later request. If it is cancelled, the await throws a
            // TaskCanceledException to the earlier caller.
            return await tcs.Task;
        }

        #endregion


        #region Camera Info 

        private async Task CenterPlanViewerAsync(PointD coor)
        {
            _logger.Debug($"Center planViewer... {coor}");

            try
            {
                // The point is reduced to its X and Y before serializing, and the result is passed
                // as the position argument of moveToSelectedPosition.
                var coorStr = Serialize(new { X = coor.X, Y = coor.Y });
                await _webViewDelegate.EvaluateJavaScriptAsync($"moveToSelectedPosition({{position: {coorStr}}})");
            }
            catch (Exception e)
            {
                HandleRenderingException(e);
            }
        }

        private async Task SetCameraInfoAsync(IPlanViewerCameraInfo cameraInfo)
        {
            // A null camera info is ignored silently, with no log and no script call.
            if (cameraInfo == null)
            {
                return;
            }

            // Only X, Y and Zoom are sent. This method has no catch, so an exception from
            // serializing or from the script call reaches the caller.
            var cameraInfoStr = Serialize((new
            {
                X = cameraInfo.X,
                Y = cameraInfo.Y,
                Zoom = cameraInfo.Zoom,
            }));

            _logger.Trace($"Setting camera info: {cameraInfoStr}...");
            await _webViewDelegate.EvaluateJavaScriptAsync($"setPlanViewerCameraInfo({{cameraInfo: {cameraInfoStr} }});");
        }

        #endregion

        #region drawing

        private async Task SetDrawingAsync(string drawingId, IDrawingResourceViewModel drawingResourceViewModel)
        {
            _logger.Debug("Updating drawing...");

            // IsLoading is reset after the catch block. If HandleRenderingException returns
            // normally, a failed load does not leave the view model loading.
            ViewModel.IsLoading = true;

            try
            {
                using (var drawingStream = await drawingResourceViewModel.LoadResourceAsync())
                {
                    var fileFormat = drawingResourceViewModel.FileFormatType;
                    // The file name is a new GUID plus the drawing's format as the extension, for
                    // example "<guid>.png" for the format "png", so successive drawings never
                    // reuse a file name.
                    var temporaryDrawing = await _webViewDelegate.CreateLocalTempFileFromStreamAsync(drawingStream, () => $"{System.Guid.NewGuid()}.{fileFormat}");
                    // Assigning here disposes the previous drawing's temporary file. The new file
                    // stays alive after the using block ends, because the script reads it later
                    // through its Url.
                    _drawingFileSerialDisposable.Disposable = temporaryDrawing;
                    _logger.Debug($"Creating temp drawing at: {temporaryDrawing.LocalFilePath}...");
                    // If DrawingImageSize is null, the null-conditional operators pass null for
                    // both width and height to ConvertDrawing.
                    var drawingJsonStr = Serialize(ConvertDrawing(drawingId, temporaryDrawing.Url, drawingResourceViewModel.DrawingImageSize?.Width, drawingResourceViewModel.DrawingImageSize?.Height));
                    await _webViewDelegate.EvaluateJavaScriptAsync($"window.talreren.planViewer.setDrawing({{drawing: {drawingJsonStr} }})");
                }
            }
            catch (Exception e)
            {
                HandleRenderingException(e);
            }

            ViewModel.IsLoading = false;
        }

        #endregion

        #region Locations

        private async Task SetLocationsAsync(IEnumerable<PlanViewerLocationViewModel> locations,
            IEnumerable<LocationHighlightedStateSession> highlightedLocations,
            IEnumerable<LocationSelectedStateSession> selectedLocations)
        {
            _logger.Debug("Updating locations...");

            try
            {
                // The full location list is sent at once and replaces what the script holds.
                // Highlight and selection state is then applied again on top of it.
                var locationsStr = Serialize(locations.Select(ConvertLocation));

                await _webViewDelegate.EvaluateJavaScriptAsync($"window.talreren.planViewer.setLocations({{ locations : {locationsStr} }});");

                // Both session lists can be empty, in which case no id set is built and only
                // setLocations runs.
                if (highlightedLocations.Any() || selectedLocations.Any())
                {
                    // A session whose location is not in the new list is left out. For example,
                    // with locations a and b and highlight sessions for a and c, only a is
                    // highlighted, and the session for c is not notified.
                    var locationIds = new HashSet<string>(locations.Select(l => l.Id));
                    if (highlightedLocations.Any())
                    {
                        var highlighted = highlightedLocations.Where(s => locationIds.Contains(s.ItemId)).ToList();
                        // Unlike the other calls, this one is not awaited. The ids are serialized
                        // with JsonConvert directly, and the script receives them as an array
                        // under the locationIds key.
                        _webViewDelegate.EvaluateJavaScript($"highlightLocations( {{ 'locationIds' : {JsonConvert.SerializeObject(highlighted.Select(s => s.ItemId))} }})");
                        foreach (var highlight in highlighted)
                        {
                            // Each session is notified only after its id has been passed to the
                            // script call.
                            highlight.OnItemHighlighted();
                        }
                    }

                    if (selectedLocations.Any())
                    {
                        // The same filtering as for highlights is applied, so only selections
                        // whose location is in the new list are sent and notified.
                        var selected = selectedLocations.Where(s => locationIds.Contains(s.ItemId)).ToList();
                        _webViewDelegate.EvaluateJavaScript($"selectLocations( {{ 'locationIds' : {JsonConvert.SerializeObject(selected.Select(s => s.ItemId))} }})");
                        foreach (var select in selected)
                        {
                            select.OnItemSelected();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HandleRenderingException(e);
            }
        }

        #endregion
    }
}
