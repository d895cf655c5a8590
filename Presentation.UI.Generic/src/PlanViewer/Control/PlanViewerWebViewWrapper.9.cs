/*
 * Pushes plan data into a web view by running JavaScript through _webViewDelegate. For the
 * drawing, the resource stream is written to a local temp file and the file's URL and size are
 * sent to setDrawing. Issues and processes follow the same protocol: start accumulating, send the
 * converted items in groups, commit with the set call, and then reapply stored highlight and
 * selection sessions. Any exception in these steps is passed to HandleRenderingException rather
 * than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Presentation;
using Presentation.Shared.PlanViewer.Control.Resource;
using Presentation.Shared.PlanViewer.Control.Session;
using Presentation.Shared.PlanViewer.Control.Template;
using Presentation.UI.Generic.Contract.WebView;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using Presentation.ViewModel.Resource;
using Newtonsoft.Json;
using Presentation.Contract.Provider;
using Presentation.Result;
using Presentation.Command.PlanViewer;
using Presentation.UI.Generic.PlanViewer.ApplicationHandler;
using ReactiveUI;
using Common.Extension;
using Common.Reactive;
using Business.Logic;
using Presentation.UI.Generic.Absraction.PlanViewer;
using ServiceModel = Service.Contract;
using Common.Contract;

namespace Presentation.UI.Generic.PlanViewer.Control
{
    public partial class PlanViewerWebViewWrapper : DisposableReactiveObject, IPlanViewerLegendImageProvider
    {
        /// <summary>
        /// Loads one drawing into the viewer while ViewModel.IsLoading is true.
        /// </summary>
        private async Task UpdateDrawing(string drawingId, DrawingResourceViewModel drawingResourceViewModel)
        {
            _logger.Debug($"Updating drawing...");

            // The flag is cleared after the try/catch, so it is also reset when rendering fails
            // and HandleRenderingException returns.
            ViewModel.IsLoading = true;

            try
            {
                using (var stream = await drawingResourceViewModel.LoadResourceAsync())
                {
                    var fileFormat = drawingResourceViewModel.FileFormatType;
                    // The name factory gives each load a unique file name, such as a new GUID
                    // followed by "." and the format, so repeated loads do not collide.
                    var file = await _webViewDelegate.CreateLocalTempFileFromStreamAsync(stream, () => $"{Guid.NewGuid()}.{fileFormat}");

                    // The file is handed to _drawingFileSerialDisposable instead of being disposed
                    // here, so it outlives the stream's using block while the web view reads it by
                    // URL.
                    _drawingFileSerialDisposable.Disposable = file;

                    _logger.Debug($"Creating temp drawing at: {file.LocalFilePath}...");

                    var size = drawingResourceViewModel.DrawingImageSize;

                    // A missing DrawingImageSize passes null width and height to ConvertDrawing.
                    var drawingData = ConvertDrawing(drawingId, file.Url, size?.Width, size?.Height);

                    var serializeData = Serialize(drawingData);

                    // The doubled braces become literal braces, giving a call like
                    // setDrawing({drawing: <json> }).
                    await _webViewDelegate.EvaluateJavaScriptAsync($"window.talreren.planViewer.setDrawing({{drawing: {serializeData} }})");
                }
            }
            catch (Exception e)
            {
                HandleRenderingException(e);
            }

            ViewModel.IsLoading = false;
        }

        /// <summary>
        /// Replaces the viewer's issue set, then restores highlight and selection state for issues
        /// still present.
        /// </summary>
        private async Task UpdateIssues(IEnumerable<PlanViewerIssueViewModel> issues, IEnumerable<IssueHighlightedStateSession> hightlightedIssues, IEnumerable<IssueSelectedStateSession> selectedIssues)
        {
            _logger.Debug($"Updating issues...");

            try
            {
                // Each group is serialized and sent in its own accumulateIssues call, so no single
                // script carries the whole list.
                await _webViewDelegate.EvaluateJavaScriptAsync($"startAccumulatingIssues();");

                var groupItems = issues.ToList().Split(_itemBatchSize);

                foreach (var item in groupItems)
                {
                    var serializeData = Serialize(item.Select(i => ConvertIssue(i)));

                    await _webViewDelegate.EvaluateJavaScriptAsync($"accumulateIssues({{ issues: {serializeData} }});");
                }

                // setAccumulatedIssues runs only after every group has been sent.
                await _webViewDelegate.EvaluateJavaScriptAsync($"setAccumulatedIssues();");
                
                if (hightlightedIssues.Any() || selectedIssues.Any())
                {
                    // The id set is built only when some session needs filtering.
                    var issueIds = new HashSet<string>(issues.Select(l => l.Id));

                    if (hightlightedIssues.Any())
                    {
                        // Sessions whose ItemId is not among the current issues are dropped. For
                        // example, with issues {a, b} and highlighted sessions for {b, c}, only b
                        // is sent and only b is notified.
                        var session = hightlightedIssues.Where(s => issueIds.Contains(s.ItemId)).ToList();
                        _webViewDelegate.EvaluateJavaScript($"highlightIssues( {{ 'issueIds' : {JsonConvert.SerializeObject(session.Select(s => s.ItemId))} }})");

                        // Sessions are notified only after the highlight script has been issued
                        // for their ids.
                        foreach (var s in session)
                            s.OnItemHighlighted();
                    }

                    if (selectedIssues.Any())
                    {
                        var session = selectedIssues.Where(s => issueIds.Contains(s.ItemId)).ToList();
                        _webViewDelegate.EvaluateJavaScript($"selectIssues( {{ 'issueIds' : {JsonConvert.SerializeObject(session.Select(s => s.ItemId))} }})");

                        foreach (var s in session)
                            s.OnItemSelected();
                    }
                }
            }
            catch (Exception e)
            {
                HandleRenderingException(e);
            }
        }

        /// <summary>
        /// Mirrors UpdateIssues for processes, using the process-named script functions and the
        /// 'processIds' key.
        /// </summary>
        private async Task UpdateProcesses(IEnumerable<PlanViewerProcessViewModel> processes, IEnumerable<ProcessHighlightedStateSession> hightlightedProcesses, IEnumerable<ProcessSelectedStateSession> selectedProcesses)
        {
            _logger.Debug($"Updating processes...");

            try
            {
                await _webViewDelegate.EvaluateJavaScriptAsync($"startAccumulatingProcesses();");

                var groupItems = processes.ToList().Split(_itemBatchSize);

                foreach (var item in groupItems)
                {
                    var serializeData = Serialize(item.Select(ConvertProcess));

                    await _webViewDelegate.EvaluateJavaScriptAsync($"accumulateProcesses({{ processes : {serializeData} }});");
                }

                await _webViewDelegate.EvaluateJavaScriptAsync($"setAccumulatedProcesses();");

                if (hightlightedProcesses.Any() || selectedProcesses.Any())
                {
                    // Stored process sessions are matched by ItemId against this set, so stale
                    // entries are neither sent nor notified.
                    var processIds = new HashSet<string>(processes.Select(l => l.Id));

                    if (hightlightedProcesses.Any())
                    {
                        // Only sessions for processes in the current list are highlighted and get
                        // OnItemHighlighted.
                        var session = hightlightedProcesses.Where(s => processIds.Contains(s.ItemId)).ToList();
                        _webViewDelegate.EvaluateJavaScript($"highlightProcesses( {{ 'processIds' : {JsonConvert.SerializeObject(session.Select(s => s.ItemId))} }})");

                        foreach (var s in session)
                            s.OnItemHighlighted();
                    }

                    if (selectedProcesses.Any())
                    {
                        // Only sessions for processes in the current list are selected and get
                        // OnItemSelected.
                        var session = selectedProcesses.Where(s => processIds.Contains(s.ItemId)).ToList();
                        _webViewDelegate.EvaluateJavaScript($"selectProcesses( {{ 'processIds' : {JsonConvert.SerializeObject(session.Select(s => s.ItemId))} }})");

                        foreach (var s in session)
                            s.OnItemSelected();
                    }
                }
            }
            catch (Exception e)
            {
                // A failure at any step, including a later batch, goes here, and no further script
                // calls or session notifications follow.
                HandleRenderingException(e);
            }
        }
    }
}
