/*
 * Keeps the plan viewer web view in step with its view model, in three ways. First, for each of
 * locations, issues, processes and drill-downs there is a group of methods: one raises a dirty
 * flag, one pushes the data to the web view as a single-Unit observable, one lowers the flag on
 * that Unit, and one logs failures. Second, add, move and selection sessions are turned into
 * JavaScript calls on `_webViewDelegate`. Third, messages from the web view (ready, loading,
 * rendering success, errors, camera info and clicks) are mapped to view-model state or to the
 * matching view models.
 */
using Common.Extension;
using Newtonsoft.Json;
using Presentation.Contract.Provider;
using Presentation.Exceptions;
using Presentation.UI.Generic.Contract.WebView;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using ReactiveUI;
using Common.Reactive;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Reactive;
using ViewModelDisplayMode = Presentation.ViewModel.PlanViewer.Control.PlanViewerControlViewModel.PlanViewerMode;

namespace Presentation.UI.Generic.PlanViewer.Control
{
    public partial class PlanViewerWebViewWrapper : DisposableReactiveObject, IPlanViewerLegendImageProvider
    {
        /// <summary>
        /// Only MarkLocationsClean lowers this flag again. LogLocationsError leaves it set, so a
        /// failed push keeps the locations marked dirty.
        /// </summary>
        private void MarkLocationsDirty()
        {
            LocationsAreDirty = true;
        }

        /// <summary>
        /// SetLocationsAsync starts as soon as this is called. ToObservable turns its task into an
        /// observable that emits one Unit on success, or errors with the task's exception. The
        /// session lists carry the highlight and selection state to send along with the locations.
        /// </summary>
        private IObservable<Unit> UpdateLocations(
            IReadOnlyCollection<PlanViewerLocationViewModel> locations,
            List<LocationHighlightedStateSession> highlightedLocationSessions,
            List<LocationSelectedStateSession> selectedLocationSessions)
        {
            return SetLocationsAsync(locations, highlightedLocationSessions, selectedLocationSessions).ToObservable();
        }

        /// <summary>
        /// The Unit parameter is ignored; it only gives the method the shape of an onNext handler
        /// for the observable from UpdateLocations.
        /// </summary>
        private void MarkLocationsClean(Unit _)
        {
            LocationsAreDirty = false;
        }

        /// <summary>
        /// Only logs the error; LocationsAreDirty stays true.
        /// </summary>
        private void LogLocationsError(Exception ex)
        {
            _logger.Error(ex);
        }

        private void MarkIssuesDirty()
        {
            IssuesAreDirty = true;
        }

        /// <summary>
        /// Follows the same pattern as UpdateLocations, with SetIssuesAsync doing the work;
        /// IssuesAreDirty is lowered only by MarkIssuesClean.
        /// </summary>
        private IObservable<Unit> UpdateIssues(
            IReadOnlyCollection<PlanViewerIssueViewModel> issues,
            List<IssueHighlightedStateSession> highlightedIssueSessions,
            List<IssueSelectedStateSession> selectedIssueSessions)
        {
            return SetIssuesAsync(issues, highlightedIssueSessions, selectedIssueSessions).ToObservable();
        }

        private void MarkIssuesClean(Unit _)
        {
            IssuesAreDirty = false;
        }

        private void LogIssuesError(Exception ex)
        {
            _logger.Error(ex);
        }

        private void MarkProcessesDirty()
        {
            ProcessesAreDirty = true;
        }

        /// <summary>
        /// Follows the same pattern as UpdateLocations; on failure only LogProcessesError runs, so
        /// ProcessesAreDirty stays set.
        /// </summary>
        private IObservable<Unit> UpdateProcesses(
            IReadOnlyCollection<PlanViewerProcessViewModel> processes,
            List<ProcessHighlightedStateSession> highlightedProcessSessions,
            List<ProcessSelectedStateSession> selectedProcessSessions)
        {
            return SetProcessesAsync(processes, highlightedProcessSessions, selectedProcessSessions).ToObservable();
        }

        private void MarkProcessesClean(Unit _)
        {
            ProcessesAreDirty = false;
        }

        private void LogProcessesError(Exception ex)
        {
            _logger.Error(ex);
        }

        private void MarkDrillDownsDirty()
        {
            DrillDownsAreDirty = true;
        }

        /// <summary>
        /// Drill-downs are sent without any highlight or selection sessions, unlike the other three
        /// collections.
        /// </summary>
        private IObservable<Unit> UpdateDrillDowns(IReadOnlyCollection<PlanViewerDrillDownViewModel> drillDowns)
        {
            return SetDrillDownsAsync(drillDowns).ToObservable();
        }

        private void MarkDrillDownsClean(Unit _)
        {
            DrillDownsAreDirty = false;
        }

        private void LogDrillDownsError(Exception ex)
        {
            _logger.Error(ex);
        }

        private void ProcessIssuePlacementSession(IssuePlaceAndAddSession s)
        {
            // The serialized text is spliced straight into the script as a JavaScript value, so
            // Serialize must return valid JSON text for the call to parse.
            object serializedSession = Serialize(ConvertIssuePlacementSession(s));
            _webViewDelegate.EvaluateJavaScript($"updateAddIssue({{ 'viewObject': {serializedSession} }})");
        }

        private void ProcessProcessPlacementSession(ProcessPlaceAndAddSession s)
        {
            object serializedSession = Serialize(ConvertProcessPlacementSession(s));
            _webViewDelegate.EvaluateJavaScript($"updateAddProcess({{ 'viewObject': {serializedSession} }})");
        }

        /// <summary>
        /// Handles both issue and process moves through the base session type. A null or cancelled
        /// session cancels the move. In progress, the JavaScript call is chosen by subtype, and any
        /// other subtype sends nothing. Pending confirmation first confirms the move, then clears
        /// highlights and selections. Any other state sends nothing.
        /// </summary>
        private void ProcessIssueMovementSession(BaseItemMoveSession session)
        {
            if (session is null || session.State == ItemEditingState.Cancelled)
            {
                _webViewDelegate.EvaluateJavaScript($"cancelMove()");
            }
            else if (session.State == ItemEditingState.InProgress)
            {
                if (session is IssueMoveSession issueMovementSession)
                {
                    _webViewDelegate.EvaluateJavaScript($"moveIssue( {{ 'issue' : {{ 'id' : '{issueMovementSession.IssueId}' }} }})");
                }
                else if (session is ProcessMoveSession processMovementSession)
                {
                    _webViewDelegate.EvaluateJavaScript($"moveProcess( {{ 'process' : {{ 'id' : '{processMovementSession.ProcessId}' }} }})");
                }
            }
            else if (session.State == ItemEditingState.PendingConfirmation)
            {
                _webViewDelegate.EvaluateJavaScript($"confirmMove()");
                _webViewDelegate.EvaluateJavaScript($"removeHighlightedAndSelectedObjects()");
            }
        }

        /// <summary>
        /// Unlike the move handlers, confirming an add does not clear highlights and selections.
        /// </summary>
        private void ProcessLocationAddSession(LocationPlacementSession session)
        {
            if (session is null || session.State == ItemEditingState.Cancelled)
            {
                _webViewDelegate.EvaluateJavaScript($"cancelAdd()");
            }
            else if (session.State == ItemEditingState.InProgress)
            {
                _webViewDelegate.EvaluateJavaScript($"add({{'type': 'location', 'viewObject': {{'id': '{session.LocationId}' }} }});");
            }
            else if (session.State == ItemEditingState.PendingConfirmation)
            {
                _webViewDelegate.EvaluateJavaScript($"confirmAdd()");
            }
        }

        private void ProcessLocationMoveSession(LocationMoveSession session)
        {
            if (session is null || session.State == ItemEditingState.Cancelled)
            {
                _webViewDelegate.EvaluateJavaScript($"cancelMove()");
            }
            else if (session.State == ItemEditingState.InProgress)
            {
                // Two calls are sent: the first starts the move, the second highlights the
                // location and its items while the move runs.
                _webViewDelegate.EvaluateJavaScript($"moveLocation( {{ 'location' : {{ 'id' : '{session.LocationId}' }} }})");
                _webViewDelegate.EvaluateJavaScript($"highlightLocationAndItems( {{ 'locationId' : '{session.LocationId}' }})");
            }
            else if (session.State == ItemEditingState.PendingConfirmation)
            {
                _webViewDelegate.EvaluateJavaScript($"confirmMove()");
                _webViewDelegate.EvaluateJavaScript($"removeHighlightedAndSelectedObjects()");
            }
        }

        private void ProcessLocationSelectSession(LocationSelectionSession session)
        {
            // A null session or any state other than InProgress clears highlights, so the else-if
            // below is always true when it is reached.
            if (session is null || session.State != ItemSelectionState.InProgress)
            {
                _webViewDelegate.EvaluateJavaScript($"removeHighlightedAndSelectedObjects()");
            }
            else if (session.State == ItemSelectionState.InProgress)
            {
                // No ids, or an empty list, means every location may be chosen.
                if (session.LocationIds is null || !session.LocationIds.Any())
                {
                    _webViewDelegate.EvaluateJavaScript($"highlightAllLocations()");
                }
                else
                {
                    // The ids become a JSON array. For example, ids a and b give
                    // highlightLocations( { 'locationIds' : ["a","b"] }).
                    var serializedSession = JsonConvert.SerializeObject(session.LocationIds);
                    _webViewDelegate.EvaluateJavaScript($"highlightLocations( {{ 'locationIds' : {serializedSession} }})");
                }
            }
        }

        /// <summary>
        /// The int value is ignored; any int notification clears all highlighted and selected
        /// objects.
        /// </summary>
        private void RemoveHighlightedAndSelectedObjects(int _)
        {
            _webViewDelegate.EvaluateJavaScript($"removeHighlightedAndSelectedObjects()");
        }

        private void PlanViewerWebViewReady(IJsMessage d)
        {
            _logger.Trace("PV Ready!");
            // Setting this flag is the only effect besides the trace.
            IsPlanViewerWebViewReady = true;
        }

        private void UpdateCameraInfo(CameraInfo d)
        {
            ViewModel.CameraInfo = d;
        }

        private void HandleErrorEvent(ErrorEvent errorEvent)
        {
            // A null message becomes an empty one, so the exception always has a message.
            Exception renderingException = new Exception(errorEvent.Message ?? string.Empty);

            // A null event type is looked up as the empty key. Only mapped types get wrapped with
            // their severity; all others stay plain exceptions.
            if (_knownRenderingExceptionEventTypeMapping.TryGetValue(errorEvent.EventType ?? string.Empty, out RenderingExceptionSeverity exceptionSeverity))
            {
                renderingException = new ViewerControlRenderingException(errorEvent.EventType, renderingException, exceptionSeverity);
            }

            // When ViewModel is null the exception is dropped.
            ViewModel?.RenderingExceptionObserver.OnNext(renderingException);
        }

        private void HandleWebViewRenderingException(Exception exception)
        {
            // Any other exception type is ignored here.
            if (exception is WebViewRenderingException)
            {
                HandleRenderingException(exception);
            }
        }

        private void LoadingProgress(IJsMessage d)
        {
            _logger.Trace($"Loading progress {d.Data}...");
        }

        private IObservable<object> RenderingSuccess(IJsMessage d)
        {
            // The message content is unused. The observable yields whatever the script returns for
            // the current drawing's id, typed as object.
            return _webViewDelegate.EvaluateJavaScriptAsync($@"talreren.planViewer.getDrawing().id")
                .ToObservable();
        }

        private void DrawingReady(string id)
        {
            _logger.Trace($"Drawing {id} ready!!");
            // Subscribers receive the drawing id before IsPlanViewerWebViewReady is set.
            _loadedDrawingSubject.OnNext(id);
            IsPlanViewerWebViewReady = true;
        }

        /// <summary>
        /// The string argument is ignored; the camera info always comes from the control view
        /// model.
        /// </summary>
        private IPlanViewerCameraInfo GetCameraInfo(string _)
        {
            return _planViewerControlViewModel.CameraInfo;
        }

        private void SetCameraInfo(IPlanViewerCameraInfo cameraInfo)
        {
            // SetCameraInfoAsync starts when called. The observable built from its task is not
            // subscribed, so nothing here waits for the result or sees its errors.
            SetCameraInfoAsync(cameraInfo).ToObservable();
        }

        #region Process / Issue Selection
        private void ProcessLocationSelection(LocationEntitySelectionMessage selectionMessage)
        {
            _logger.Trace("Location clicked...");
            _locationLastPopover = selectionMessage.Popover;
            // DistinctBy keeps the first view model for each id, so ToDictionary cannot throw on
            // duplicate ids.
            var locationVmDictionnary = new Dictionary<string, PlanViewerLocationViewModel>(
                _planViewerControlViewModel.Locations
                .DistinctBy(vm => vm.Id)
                .ToDictionary(vm => vm.Id, vm => vm));

            // Clicked ids with no view model are dropped; the order of the clicked ids is kept.
            var selectedLocations = selectionMessage.LocationIds
                .Where(locationVmDictionnary.ContainsKey)
                .Select(id => locationVmDictionnary[id])
                .ToList();

            var sessionTemp = _planViewerControlViewModel.SelectLocationSession;
            // While a selection session is waiting, a click can only confirm that session and
            // never changes the regular selection.
            if (sessionTemp is LocationSelectionSession sess && sess.State == ItemSelectionState.InProgress)
            {
                var locationId = selectionMessage.LocationIds?.FirstOrDefault();
                // Only the first clicked id is checked, and it must be one the session offered (any
                // id when the session offers none, meaning all) and one that still has a view model.
                // A click on any other location does nothing while the session waits.
                if (locationId != null
                    && (sess.LocationIds is null || !sess.LocationIds.Any() || sess.LocationIds.Contains(locationId))
                    && locationVmDictionnary.TryGetValue(locationId, out PlanViewerLocationViewModel locationVm))
                {
                    sess.ConfirmSelection(locationVm);
                }
            }
            else
            {
                // Observable.Return emits the list once, and InvokeCommand runs
                // SelectLocationsCommand with it if the command can execute. The list may be empty
                // when no clicked id matched.
                Observable.Return<IEnumerable<PlanViewerLocationViewModel>>(selectedLocations).InvokeCommand(this, t => t.ViewModel.SelectLocationsCommand);
            }
        }

        private bool CanSelectItemEntity(ItemEntitySelectionMessage a)
        {
            // Items can be clicked only while browsing; the message itself is not checked.
            return ViewModel.Mode == ViewModelDisplayMode.Browsing;
        }

        private IEnumerable<IPlanViewerItemViewModel> ItemEntitySelection(ItemEntitySelectionMessage selectionMessage)
        {
            _logger.Trace("Items clicked...");
            _itemLastPopover = selectionMessage.Popover;
            // Null id lists count as empty, so a message with neither list yields an empty result.
            var selectedIssueIdHashSet = new HashSet<string>(selectionMessage.IssueIds ?? Enumerable.Empty<string>());
            var selectedProcessIdHashSet = new HashSet<string>(selectionMessage.ProcessIds ?? Enumerable.Empty<string>());
            var selectedIssues = _planViewerControlViewModel.Issues.Where(i => selectedIssueIdHashSet.Contains(i.Id)).Cast<IPlanViewerItemViewModel>();
            var selectedProcesses = _planViewerControlViewModel.Processes.Where(i => selectedProcessIdHashSet.Contains(i.Id)).Cast<IPlanViewerItemViewModel>();

            // Issues come first, then processes, each in view-model order. ToList fixes the result
            // so later changes to the collections do not affect it.
            return selectedIssues.Concat(selectedProcesses).ToList();
        }

        private bool CanSelectDrillDownEntity(DrillDownEntitySelectionMessage a)
        {
            return ViewModel.Mode == ViewModelDisplayMode.Browsing;
        }

        private PlanViewerDrillDownViewModel DrillDownEntitySelection(DrillDownEntitySelectionMessage selectionMessage)
        {
            // Only the first drill-down id is used. The result is null when the message has no ids
            // or no drill-down matches.
            var selectedDrillDownId = selectionMessage.DrillDownIds?.FirstOrDefault();
            _logger.Trace($"DrillDown clicked... [id: {selectedDrillDownId}]");
            return _planViewerControlViewModel.DrillDowns.FirstOrDefault(dd => dd.Id == selectedDrillDownId);
        }
        #endregion
    }
}
