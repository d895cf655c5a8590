/*
 * Sends plan-viewer content to a web view by turning view models into anonymous objects,
 * serializing them to JSON and embedding that JSON in JavaScript calls. Issues and processes are
 * sent in batches between a start call and a set call, so the page collects them before applying
 * them. Any highlight or selection sessions whose item was among those sent are then replayed to
 * the page, and each matching session is notified. Failures in these updates are logged and
 * forwarded to the view model's rendering-exception observer, and small handlers react to drawing,
 * camera and reload events by switching dirty and ready flags or by wrapping async work as
 * observables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Process;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Common.Helper;
using Common.Extension;
using Common.Drawing;
using Common.Reactive;
using Newtonsoft.Json;
using Presentation.Contract.Provider;
using Presentation.UI.Generic.Contract.PlanViewer;
using Presentation.UI.Generic.Contract.WebView;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.Exceptions;
using Common.Contract.Logger;

namespace Presentation.UI.Generic.PlanViewer.Control
{
    public partial class PlanViewerWebViewWrapper : DisposableReactiveObject, IPlanViewerLegendImageProvider
    {
        /// <summary>
        /// Runs a three-step protocol with the page: startAccumulatingIssues, then one
        /// accumulateIssues call per batch from Split with _itemBatchSize, then
        /// setAccumulatedIssues. Each step is awaited so the batches arrive in order and the set
        /// call comes after the last batch. Only after that are highlight and selection states sent
        /// again.
        /// </summary>
        private async Task SetIssuesAsync(IEnumerable<PlanViewerIssueViewModel> issues,
            IEnumerable<IssueHighlightedStateSession> hightlightedIssues,
            IEnumerable<IssueSelectedStateSession> selectedIssues)
        {
            _logger.Debug("Updating issues...");
            try
            {
                await _webViewDelegate.EvaluateJavaScriptAsync("startAccumulatingIssues();");
                foreach (PlanViewerIssueViewModel[] issuesBatch in issues.ToList().Split(_itemBatchSize))
                {
                    string issueJson =
                        Serialize(issuesBatch.Select(i => (object) ConvertIssue(i)));
                    await _webViewDelegate.EvaluateJavaScriptAsync($"accumulateIssues({{ issues: {issueJson} }});");
                }

                await _webViewDelegate.EvaluateJavaScriptAsync($"setAccumulatedIssues();");

                // The id set is built only when at least one highlight or selection session
                // exists. With no sessions, the method ends after the issues are set.
                if (hightlightedIssues.Any() || selectedIssues.Any())
                {
                    // Ids of the issues just sent. A session whose ItemId is not in this set is
                    // dropped: it is neither sent to the page nor notified. For example, with
                    // issues A and B and highlight sessions for A and C, only A is highlighted and
                    // only A's session gets OnItemHighlighted.
                    HashSet<string> issueIds = new(issues.Select(l => l.Id));

                    if (hightlightedIssues.Any())
                    {
                        List<IssueHighlightedStateSession> activeHightlightedIssues
                            = hightlightedIssues.Where(s => issueIds.Contains(s.ItemId)).ToList();
                        // Uses the synchronous EvaluateJavaScript rather than awaiting. The id
                        // list is serialized with default JsonConvert settings, not
                        // CamelCaseNames.
                        _webViewDelegate.EvaluateJavaScript(
                            $"highlightIssues( {{ 'issueIds' : {JsonConvert.SerializeObject(activeHightlightedIssues.Select(s => s.ItemId))} }})");

                        foreach (IssueHighlightedStateSession session in activeHightlightedIssues)
                        {
                            // Each session is notified only after the highlight call for its id
                            // has been issued.
                            session.OnItemHighlighted();
                        }
                    }

                    if (selectedIssues.Any())
                    {
                        List<IssueSelectedStateSession> activeSelectedIssues
                            = selectedIssues.Where(s => issueIds.Contains(s.ItemId)).ToList();
                        _webViewDelegate.EvaluateJavaScript(
                            $"selectIssues( {{ 'issueIds' : {JsonConvert.SerializeObject(activeSelectedIssues.Select(s => s.ItemId))} }})");

                        foreach (IssueSelectedStateSession session in activeSelectedIssues)
                        {
                            session.OnItemSelected();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the script calls, the conversions or the session callbacks
                // ends up here. Any steps after the failing one are skipped for this update.
                HandleRenderingException(e);
            }
        }

        /// <summary>
        /// Drill-downs go out in a single call, with no batching or accumulation. The call targets
        /// a function under window.talreren.planViewer rather than a global one.
        /// </summary>
        private async Task SetDrillDownsAsync(IEnumerable<PlanViewerDrillDownViewModel> dds)
        {
            _logger.Debug("Updating drillDowns...");
            try
            {
                string ddJson = Serialize(dds.Select(ConvertDrillDown));
                await _webViewDelegate.EvaluateJavaScriptAsync($"window.talreren.planViewer.setDrilldowns({{ drilldowns : {ddJson} }});");
            }
            catch (Exception e)
            {
                HandleRenderingException(e);
            }
        }

        /// <summary>
        /// Works the same way as SetIssuesAsync, using the process variants of the accumulate,
        /// highlight and select script functions and the process session types.
        /// </summary>
        private async Task SetProcessesAsync(IEnumerable<PlanViewerProcessViewModel> processes,
            IEnumerable<ProcessHighlightedStateSession> hightlightedProcesses,
            IEnumerable<ProcessSelectedStateSession> selectedProcesses)
        {
            _logger.Debug("Updating processes...");
            try
            {
                await _webViewDelegate.EvaluateJavaScriptAsync("startAccumulatingProcesses();");
                foreach (PlanViewerProcessViewModel[] processesBatch in processes.ToList().Split(_itemBatchSize))
                {
                    string processesJson = Serialize(processesBatch.Select(ConvertProcess));
                    await _webViewDelegate.EvaluateJavaScriptAsync($"accumulateProcesses({{ processes : {processesJson} }});");
                }
                await _webViewDelegate.EvaluateJavaScriptAsync("setAccumulatedProcesses();");

                if (hightlightedProcesses.Any() || selectedProcesses.Any())
                {
                    // Filters sessions as in the issue path. Only processes that were just sent
                    // keep their highlight or selection.
                    HashSet<string> processIds = new(processes.Select(l => l.Id));

                    if (hightlightedProcesses.Any())
                    {
                        List<ProcessHighlightedStateSession> activeHighlightedProcesses
                            = hightlightedProcesses.Where(s => processIds.Contains(s.ItemId)).ToList();
                        _webViewDelegate.EvaluateJavaScript(
                            $"highlightProcesses( {{ 'processIds' : {JsonConvert.SerializeObject(activeHighlightedProcesses.Select(s => s.ItemId))} }})");

                        foreach (ProcessHighlightedStateSession session in activeHighlightedProcesses)
                        {
                            session.OnItemHighlighted();
                        }
                    }

                    if (selectedProcesses.Any())
                    {
                        List<ProcessSelectedStateSession> activeSelectedProcesses
                            = selectedProcesses.Where(s => processIds.Contains(s.ItemId)).ToList();
                        _webViewDelegate.EvaluateJavaScript(
                            $"selectProcesses( {{ 'processIds' : {JsonConvert.SerializeObject(activeSelectedProcesses.Select(s => s.ItemId))} }})");

                        foreach (ProcessSelectedStateSession session in activeSelectedProcesses)
                        {
                            session.OnItemSelected();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HandleRenderingException(e);
            }
        }

        /// <summary>
        /// Logs the exception first. A WebViewRenderingException is wrapped in a
        /// ViewerControlRenderingException that keeps its message and holds it as the inner
        /// exception. Any other exception is passed on unchanged.
        /// </summary>
        private void HandleRenderingException(Exception e)
        {
            _logger.Error(e);
            if (e is WebViewRenderingException renderingException)
            {
                e = new ViewerControlRenderingException(renderingException.Message, renderingException);
            }
            ViewModel.RenderingExceptionObserver.OnNext(e);
        }

        /// <summary>
        /// Maps a rendering event type name to its severity. The single entry marks "WebGL" events
        /// as Critical.
        /// </summary>
        private static readonly IDictionary<string, RenderingExceptionSeverity> _knownRenderingExceptionEventTypeMapping
            = new Dictionary<string, RenderingExceptionSeverity>
            {
                {"WebGL", RenderingExceptionSeverity.Critical}
            };

        /// <summary>
        /// Width and height are optional. When they are null they are left out of the JSON, because
        /// Serialize ignores null values.
        /// </summary>
        private object ConvertDrawing(string drawingId, string url, double? width = null, double? height = null) => new
        {
            drawingId = drawingId,
            url = url,
            width = width,
            height = height,
        };

        /// <summary>
        /// Flattens the coordinates into top-level x and y next to the title and id.
        /// </summary>
        private object ConvertLocation(PlanViewerLocationViewModel location) => new
        {
            x = location.Coordinates.X,
            y = location.Coordinates.Y,
            title = location.Title,
            id = location.Id
        };

        /// <summary>
        /// The lowercase anonymous property names become the JSON keys. Each issue gets one tag
        /// that carries its current status colour and whether it is in a terminal state.
        /// </summary>
        private object ConvertIssue(PlanViewerIssueViewModel issue) => new
        {
            id = issue.Id,
            x = issue.Coordinates.X,
            y = issue.Coordinates.Y,
            drawingId = issue.DrawingId,
            locationId = issue.LocationId,
            title = issue.Title,
            subtitle = issue.Subtitle,
            label = issue.Label,
            icon = issue.Icon,
            customPositioning = issue.CustomPositioning,
            tags = new[]
            {
                new
                {
                    // When the issue has no status colour, GetValueOrDefault supplies the default
                    // value of the colour type, so a colour string is always produced.
                    color = ColorHelper.ColorToHtml(issue.ItemCurrentStatusColor.GetValueOrDefault()),
                    terminalTag = issue.ItemCurrentlyInTerminalState
                }
            }
        };

        /// <summary>
        /// Describes an issue that is still being placed. It has no coordinates, title or label.
        /// Its single tag uses the draft status colour and always sets terminalTag to true.
        /// </summary>
        private object ConvertIssuePlacementSession(IssuePlaceAndAddSession issuePlacementSession) => new
        {
            id = issuePlacementSession.ItemId,
            locationId = issuePlacementSession.LocationId,
            icon = issuePlacementSession.ItemTemplateIcon?.Label,
            customPositioning = issuePlacementSession.CustomPositioning,
            tags = new[]
            {
                new
                {
                    color = ColorHelper.ColorToHtml(issuePlacementSession.ItemDraftStatusColor),
                    terminalTag = true
                }
            }
        };

        /// <summary>
        /// Same as the issue placement shape, except the tag sits inside a one-element
        /// issuePlacementTemplate array rather than at the top level.
        /// </summary>
        private object ConvertProcessPlacementSession(ProcessPlaceAndAddSession processPlacementSession) => new
        {
            id = processPlacementSession.ItemId,
            locationId = processPlacementSession.LocationId,
            icon = processPlacementSession.ItemTemplateIcon?.Label,
            customPositioning = processPlacementSession.CustomPositioning,
            issuePlacementTemplate = new[]
            {
                new
                {
                    tags = new[]
                    {
                        new
                        {
                            color = ColorHelper.ColorToHtml(processPlacementSession.ItemDraftStatusColor),
                            terminalTag = true
                        }
                    }
                }
            }
        };

        /// <summary>
        /// Processes carry their status tag nested inside a one-element issueTemplate array. The
        /// issue shape has tags at the top level instead.
        /// </summary>
        private object ConvertProcess(PlanViewerProcessViewModel process) => new
        {
            id = process.Id,
            locationId = process.LocationId,
            x = process.Coordinates.X,
            y = process.Coordinates.Y,
            icon = process.Icon,
            title = process.Title,
            subtitle = process.Subtitle,
            label = process.Label,
            customPositioning = process.CustomPositioning,
            issueTemplate = new[]
            {
                new
                {
                    tags = new[]
                    {
                        new
                        {
                            // A missing status colour falls back to the colour type's default, as
                            // in ConvertIssue.
                            color = ColorHelper.ColorToHtml(process.ItemCurrentStatusColor.GetValueOrDefault()),
                            terminalTag = process.ItemCurrentlyInTerminalState
                        }
                    }
                }
            }
        };

        /// <summary>
        /// Drill-downs send only their position and id.
        /// </summary>
        private object ConvertDrillDown(PlanViewerDrillDownViewModel drillDown) => new
        {
            x = drillDown.Coordinates.X,
            y = drillDown.Coordinates.Y,
            id = drillDown.Id,
        };

        /// <summary>
        /// Produces one tag per item status, in the order ItemStatuses yields them. Every tag
        /// repeats the template id as issueTemplateId so it can be matched to its template. The
        /// display template goes under issueHeader.
        /// </summary>
        private object ConvertIssueTemplateInfo(IIssueTemplateInfo issueTemplateInfo) => new
        {
            id = issueTemplateInfo.ItemTemplate.Id,
            title = issueTemplateInfo.ItemTemplate.Title,
            issueHeader = new
            {
                id = issueTemplateInfo.ItemTemplate.IssueDisplayTemplate.Id,
                icon = issueTemplateInfo.ItemTemplate.IssueDisplayTemplate.Icon,
                customPositioning = issueTemplateInfo.ItemTemplate.IssueDisplayTemplate.CustomPositioning
            },
            tags = issueTemplateInfo.ItemStatuses.Select(status => new
            {
                id = status.Id,
                sort = status.Sort,
                issueTemplateId = issueTemplateInfo.ItemTemplate.Id,
                color = ColorHelper.ColorToHtml(status.Color),
                title = status.Title,
                draftTag = status.IsDraft,
                initialTag = status.IsInitial,
                passedTag = status.IsPassed,
                terminalTag = status.IsTerminal
            })
        };

        /// <summary>
        /// Puts the process display template under the key processTemplateInfo and sends no tags.
        /// Issue templates use issueHeader and also send status tags.
        /// </summary>
        private object ConvertProcessTemplateInfo(IProcessTemplateInfo processTemplateInfo) => new
        {
            id = processTemplateInfo.ItemTemplate.Id,
            title = processTemplateInfo.ItemTemplate.Title,
            processTemplateInfo = new
            {
                id = processTemplateInfo.ItemTemplate.ProcessDisplayTemplate.Id,
                icon = processTemplateInfo.ItemTemplate.ProcessDisplayTemplate.Icon,
                customPositioning = processTemplateInfo.ItemTemplate.ProcessDisplayTemplate.CustomPositioning
            }
        };

        /// <summary>
        /// Form statuses use the same tag shape as issue statuses. The form template's own id goes
        /// in issueTemplateId, and the owning process template is referenced by processTemplateId.
        /// </summary>
        private object ConvertFormTemplateInfo(IFormTemplateInfo formTemplateInfo) => new
        {
            id = formTemplateInfo.ItemTemplate.Id,
            title = formTemplateInfo.ItemTemplate.Title,
            processTemplateId = formTemplateInfo.ProcessTemplateId,
            tags = formTemplateInfo.ItemStatuses.Select(status => new
            {
                id = status.Id,
                sort = status.Sort,
                issueTemplateId = formTemplateInfo.ItemTemplate.Id,
                color = ColorHelper.ColorToHtml(status.Color),
                title = status.Title,
                draftTag = status.IsDraft,
                initialTag = status.IsInitial,
                passedTag = status.IsPassed,
                terminalTag = status.IsTerminal
            })
        };

        /// <summary>
        /// Shared by Serialize and DeserializeJsMessage. Camel-casing keeps the lowercase anonymous
        /// names as they are, and null members are left out. The highlight, select and
        /// configuration payloads are serialized without these settings.
        /// </summary>
        private static JsonSerializerSettings CamelCaseNames { get; } = new JsonSerializerSettings
        {
            ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };

        private string Serialize(object jsonObject) => JsonConvert.SerializeObject(jsonObject, CamelCaseNames);

        /// <summary>
        /// Returns default(T) when the message is null or its Data is null or empty. Otherwise the
        /// raw JSON is logged at trace level and deserialized. Deserialization errors are not
        /// caught here and reach the caller.
        /// </summary>
        private T? DeserializeJsMessage<T>(IJsMessage? jsonMessage)
        {
            string? json = jsonMessage?.Data;
            if (string.IsNullOrEmpty(json))
            {
                return default;
            }

            _logger.Trace("DeserializeJsMessage: json --> " + json);
            return JsonConvert.DeserializeObject<T>(json, CamelCaseNames);
        }

        /// <summary>
        /// Clears both the ready flag and the initialized flag. Nothing else is reset in this
        /// method.
        /// </summary>
        private void OnPlanViewerReloadRequested(Unit unit)
        {
            _logger.Info("PlanViewer reloading initiated...");
            IsPlanViewerWebViewReady = false;
            IsInitialized = false;
        }

        private void ApplyPlacementModeConfiguration(PlanViewerControlViewModel.PlacementMode mode)
        {
            // Sends a one-flag configuration object as the only argument to
            // setPlanViewerConfiguration.
            _logger.Debug("Set planViewer configuration...");
            // Tap placement is on only in DragAndTap mode and off in every other
            // mode.
            Configuration config = new()
            {
                AllowTapPlacement = mode == PlanViewerControlViewModel.PlacementMode.DragAndTap
            };
            _webViewDelegate.EvaluateJavaScript($"setPlanViewerConfiguration({JsonConvert.SerializeObject(config)});");
        }

        /// <summary>
        /// Pushes null into the loaded-drawing subject only when the requested id differs from the
        /// current one. For example, with "A" loaded, requesting "B" pushes null, while requesting
        /// "A" changes nothing. A null id with a drawing loaded also pushes null.
        /// </summary>
        private void ResetLoadedDrawingIfChanged((string? Id, IDrawingResourceViewModel? DrawingResource) drawing)
        {
            if (_loadedDrawingSubject.Value != drawing.Id)
            {
                _loadedDrawingSubject.OnNext(null);
            }
        }

        /// <summary>
        /// Only clears the dirty flag. The drawing id is not read.
        /// </summary>
        private void OnDrawingSet(string drawingId)
        {
            DrawingIsDirty = false;
        }

        /// <summary>
        /// Wraps SetDrawingAsync as an observable so it can run in an Rx pipeline. A faulted task
        /// shows up as OnError.
        /// </summary>
        private IObservable<Unit> SetDrawing((string? Id, IDrawingResourceViewModel? DrawingResource) drawing)
        {
            return SetDrawingAsync(drawing.Id, drawing.DrawingResource).ToObservable();
        }

        private void LogDrawingError(Exception ex)
        {
            _logger.Error(ex);
        }

        /// <summary>
        /// Marks the camera centre as pending. OnCameraCentered clears it again. The point passed
        /// in is not read here.
        /// </summary>
        private void MarkCameraCenterDirty(PointD center)
        {
            CameraCenterIsDirty = true;
        }

        /// <summary>
        /// Converts CenterPlanViewerAsync to an observable that emits once when the task completes,
        /// or errors if the task fails.
        /// </summary>
        private IObservable<Unit> CenterPlanViewer(PointD center)
        {
            return CenterPlanViewerAsync(center).ToObservable();
        }

        /// <summary>
        /// Clears the pending flag that MarkCameraCenterDirty set.
        /// </summary>
        private void OnCameraCentered(Unit unit)
        {
            CameraCenterIsDirty = false;
        }

        /// <summary>
        /// Camera centring errors are only logged. They are not forwarded to the
        /// rendering-exception observer, unlike the errors handled in HandleRenderingException.
        /// </summary>
        private void LogCameraCenterError(Exception ex)
        {
            _logger.Error(ex);
        }
    }
}
