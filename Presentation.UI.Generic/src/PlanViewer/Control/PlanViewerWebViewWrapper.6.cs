/*
 * Pushes the view model's issues and processes into a web-hosted plan viewer through script calls,
 * and runs export and validation sessions once their legend information is set. The constructor
 * builds one pipeline for those sessions and one pipeline each for the current Issues and
 * Processes collections. Each collection pipeline joins the collection with the shared highlighted
 * and selected session streams and the DrawingIsDirty flag. It throttles the result and then calls
 * SetIssuesAsync or SetProcessesAsync. IssuesAreDirty and ProcessesAreDirty are set while an
 * update is pending and cleared when the script calls finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Common.ApplicationService.Session;
using Common.Drawing.Geometry;
using Common.Extension;
using Common.Reactive;
using Common.Reactive.Web;
using Common.Reactive.Web.Control;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Provider;
using Presentation.UI.Generic.PlanViewer.Model.PlanViewerObject;
using Presentation.ViewModel.Contract.PlanViewer.Control;
using Presentation.ViewModel.Contract.PlanViewer.Control.Session;
using Presentation.ViewModel.Contract.PlanViewer.ItemViewModel;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using ReactiveUI;

namespace Presentation.UI.Generic.PlanViewer.Control
{
    public partial class PlanViewerWebViewWrapper : DisposableReactiveObject, IPlanViewerLegendImageProvider
    {
        /// <summary>
        /// Every subscription made here is added to CompositeDisposable, so disposing the wrapper
        /// ends all the pipelines, including the per-collection ones held by the serial
        /// disposables.
        /// </summary>
        public PlanViewerWebViewWrapper(
            
            IPlanViewerViewModel viewModel
            ) : base()
        {
            // Must be assigned before the pipelines below, because each of them reads _viewModel.
            _viewModel = viewModel;
            
            // get issue images and assign to the view model


            Observable.Merge(
                _viewModel.PlanViewerExportSessions.Select(s => s as IWebViewSessionRunner),
                _viewModel.PlanViewerValidationRuleSessions.Select(s => s as IWebViewSessionRunner)
            ).ObserveOn(_schedulerProvider.ThreadPoolScheduler
            ).SelectMany(async sessionRunner =>
                {
                    // Only export and validation sessions resolve to an IWebViewSession here; any
                    // other runner yields null, which is still passed on to SetLegendInformation.
                    var session =
                        sessionRunner switch
                        {
                            IPlanViewerExportSession s => s as IWebViewSession,
                            IPlanViewerValidationRuleSession s => s as IWebViewSession,
                            _ => null
                        };
                    // This runs on the thread-pool scheduler, and the session is started only
                    // after this await completes, so legend data is in place before
                    // RunWebViewSession is called on the main thread.
                    await SetLegendInformation(session);
                    // Returns the runner unchanged so the main-thread subscriber can start it.
                    return sessionRunner;
                }
            ).ObserveOn(_schedulerProvider.MainThreadScheduler
            ).Subscribe(
                sessionRunner =>
                {
                    (sessionRunner switch
                    {
                        IPlanViewerExportSession s => s as IWebViewSessionRunner,
                        IPlanViewerValidationRuleSession s => s as IWebViewSessionRunner,
                        _ => null
                    }).RunWebViewSession();
                }
            ).DisposeWith(this.CompositeDisposable);

            // A new Issues collection replaces the whole issue pipeline rather than adding a
            // second one beside it.
            _viewModel.WhenAnyValue(x => x.Issues).Subscribe(
                issues =>
                {
                    var disposables = new CompositeDisposable();
                    // Assigning to the serial disposable disposes the previous collection's
                    // subscriptions, so only the latest collection drives script calls.
                    issueSerialDisposable.Disposable = disposables;

                    // Keyed by Id so DynamicData can track additions, removals and changes per
                    // issue.
                    var issueCache = issues.ToObservableChangeSet(i => i.Id).AsObservableCache();

                    // The shared session stream mixes issue and process sessions; only the
                    // issue-specific ones are kept for this pipeline.
                    var issueHighlightedSessions = highlightedStateSessions.Select(
                        sessions => sessions.Where(s => s is IssueHighlightedStateSession).Cast<IssueHighlightedStateSession>().ToList());
                    var issueSelectedSessions = selectedStateSessions.Select(
                        sessions => sessions.Where(s => s is IssueSelectedStateSession).Cast<IssueSelectedStateSession>().ToList());

                    // AutoRefresh re-emits when an item's properties change, and ToCollection
                    // turns each change into a full snapshot. CombineLatest emits nothing until
                    // all four inputs have produced a value. The flag is set before Throttle so it
                    // shows pending work during the quiet period. If three snapshots arrive within
                    // throttleTimeSpan, only the last one is sent. Switch drops the result of an
                    // earlier SetIssuesAsync once a newer snapshot arrives, and an error is logged
                    // and ends this pipeline.
                    issueCache.Connect().AutoRefresh().ToCollection()
                        .CombineLatest(
                            this.WhenAnyValue(x => x.DrawingIsDirty),
                            issueHighlightedSessions,
                            issueSelectedSessions,
                            (issueCollection, drawingIsDirty, highlightedProcessSessions, selectedIssueSessions) => new
                            {
                                Issues = issueCollection,
                                DrawingIsDirty = drawingIsDirty,
                                HighlightedProcessSessions = highlightedProcessSessions,
                                SelectedIssueSessions = selectedIssueSessions
                            })
                        .Where(x => !x.DrawingIsDirty)
                        .Do(_ => IssuesAreDirty = true)
                        .Throttle(throttleTimeSpan)
                        .ObserveOn(_schedulerProvider.MainThreadScheduler)
                        .Select(x => SetIssuesAsync(x.Issues, x.HighlightedProcessSessions, x.SelectedIssueSessions).ToObservable())
                        .Switch()
                        .ObserveOn(_schedulerProvider.MainThreadScheduler)
                        .Subscribe(
                            _ => IssuesAreDirty = false,
                            ex => _logger.Error(ex))
                        .DisposeWith(disposables);
                }
            ).DisposeWith(this.CompositeDisposable);

            // Same structure as the issue pipeline, applied to processes and the process-specific
            // sessions.
            _viewModel.WhenAnyValue(x => x.Processes).Subscribe(
                processes =>
                {
                    var disposables = new CompositeDisposable();
                    // Disposes the previous process pipeline so that a replaced collection stops
                    // sending updates.
                    processSerialDisposable.Disposable = disposables;

                    // Keyed by process Id for change tracking.
                    var processCache = processes.ToObservableChangeSet(i => i.Id).AsObservableCache();

                    // Keeps only process highlight sessions from the shared stream.
                    var processHighlightedSessions = highlightedStateSessions.Select(
                        sessions => sessions.Where(s => s is ProcessHighlightedStateSession).Cast<ProcessHighlightedStateSession>().ToList());
                    var processSelectedSessions = selectedStateSessions.Select(
                        sessions => sessions.Where(s => s is ProcessSelectedStateSession).Cast<ProcessSelectedStateSession>().ToList());

                    // Mirrors the issue pipeline: snapshots are skipped while DrawingIsDirty is
                    // true, ProcessesAreDirty stays true from the first accepted snapshot until a
                    // SetProcessesAsync completes, and errors are logged.
                    processCache.Connect().AutoRefresh().ToCollection()
                        .CombineLatest(
                            this.WhenAnyValue(x => x.DrawingIsDirty),
                            processHighlightedSessions,
                            processSelectedSessions,
                            (processCollection, drawingIsDirty, highlightedProcessSessions, selectedProcessSessions) => new
                            {
                                Processes = processCollection,
                                DrawingIsDirty = drawingIsDirty,
                                HighlightedProcessSessions = highlightedProcessSessions,
                                SelectedProcessSessions = selectedProcessSessions
                            })
                        .Where(x => !x.DrawingIsDirty)
                        .Do(_ => ProcessesAreDirty = true)
                        .Throttle(throttleTimeSpan)
                        .ObserveOn(_schedulerProvider.MainThreadScheduler)
                        .Select(x => SetProcessesAsync(x.Processes, x.HighlightedProcessSessions, x.SelectedProcessSessions).ToObservable())
                        .Switch()
                        .ObserveOn(_schedulerProvider.MainThreadScheduler)
                        .Subscribe(
                            _ => ProcessesAreDirty = false,
                            ex => _logger.Error(ex))
                        .DisposeWith(disposables);
                }
            ).DisposeWith(this.CompositeDisposable);
        }

        #region setting the processes 
        /// <summary>
        /// Sends the full process data first, then selection, then highlighting, each awaited in
        /// turn. The later two calls name processes only by Id, so they follow the call that
        /// carries the ids of this batch.
        /// </summary>
        async Task SetProcessesAsync(
            IReadOnlyCollection<PlanViewerProcessViewModel> processes, 
            IReadOnlyCollection<ProcessHighlightedStateSession> highlightedProcessSessions,
            IReadOnlyCollection<ProcessSelectedStateSession> selectedProcessSessions
            )
        {
            // idLink joins the configured prefix and the item's IdLink as plain text; a prefix of
            // "abc/" and an IdLink of "7" give "abc/7".
            await InvokeScript(
                "jsWrapper.planViewer.processes.process",
                processes.Select(
                    process => new
                    {
                        id = process.Id,
                        idLink = $"{_config.IdDomainUrlPrefix}{process.IdLink}",
                        vertices = process.Form.PointsAsArray,
                        symbol = PlanViewer.Extension.ItemExtension.SymbolBase64(process),
                        symbolScale = PlanViewer.Extension.ItemExtension.SymbolScale(process),
                    })
            );

            // Runs even when there are no selection sessions, in which case an empty id list is
            // sent.
            await SetSelectedOnProcesses(processes, selectedProcessSessions);
            await SetHighlightedOnProcesses(processes, highlightedProcessSessions);
        }

        
        /// <summary>
        /// Set the selected property based on the selection sessions
        /// </summary>
        async Task SetSelectedOnProcesses(
            IReadOnlyCollection<PlanViewerProcessViewModel> processes,
            IReadOnlyCollection<ProcessSelectedStateSession> selectedProcessSessions)
        {
            // This is a cross join over sessions and processes, so a process matched by two
            // sessions appears twice. For example, if session A matches p1 and session B matches
            // p1 and p3, the result is [p1, p1, p3].
            await this.InvokeScript(
                "jsWrapper.planViewer.processes.setSelected",
                from s in selectedProcessSessions
                from p in processes
                where p.Match(s.SpecificItemSelectedState)
                select p.Id
            );
        }

        /// <summary>
        /// Set the highlighted property based on the highlight sessions
        /// </summary>
        async Task SetHighlightedOnProcesses(
            IReadOnlyCollection<PlanViewerProcessViewModel> processes,
            IReadOnlyCollection<ProcessHighlightedStateSession> highlightedProcessSessions)
        {

            // Ids are sorted by session Order. Because LINQ ordering is stable, processes matched
            // by the same session keep their collection order. For example, if a session with
            // Order 2 matches p1 and a session with Order 1 matches p3, the result is [p3, p1].
            await this.InvokeScript(
                "jsWrapper.planViewer.processes.setHighlighted",
                from s in highlightedProcessSessions
                from p in processes
                where p.Match(s.SpecificRelevantProcessHighlightedState)
                orderby s.Order ascending
                select p.Id
            );
        }
        #endregion
        
        #region setting the issues

        /// <summary>
        /// Same sequence as SetProcessesAsync, applied to issues: item data first, then selection
        /// ids, then highlight ids.
        /// </summary>
        async Task SetIssuesAsync(
            IReadOnlyCollection<PlanViewerIssueViewModel> issues, 
            IReadOnlyCollection<IssueHighlightedStateSession> highlightedProcessSessions,
            IReadOnlyCollection<IssueSelectedStateSession> selectedIssueSessions
            )
        {
            // Each issue carries the same fields as a process, so the web side receives the same
            // payload shape for both.
            await InvokeScript(
                "jsWrapper.planViewer.issues.process",
                issues.Select(i => new
                {
                    id = i.Id,
                    idLink = $"{_config.IdDomainUrlPrefix}{i.IdLink}",
                    vertices = i.Form.PointsAsArray,
                    symbol = PlanViewer.Extension.ItemExtension.SymbolBase64(i),
                    symbolScale = PlanViewer.Extension.ItemExtension.SymbolScale(i),
                })
            );

            // Selection is applied before highlighting, the same order used for processes.
            await SetSelectedOnIssues(issues, selectedIssueSessions);
            await SetHighlightedOnIssues(issues, highlightedProcessSessions);
        }

        /// <summary>
        /// Set the selected property based on the selection sessions
        /// </summary>
        async Task SetSelectedOnIssues(
            IReadOnlyCollection<PlanViewerIssueViewModel> issues,
            IReadOnlyCollection<IssueSelectedStateSession> selectedIssueSessions)
        {
            // Cross join of selection sessions and issues; an issue matched by several sessions is
            // listed once per match.
            await this.InvokeScript
            (
                "jsWrapper.planViewer.issues.setSelected",
                from s in selectedIssueSessions
                from i in issues
                where i.Match(s.SpecificItemSelectedState)
                select i.Id
            );
        }

        /// <summary>
        /// Set the highlighted property based on the highlight sessions
        /// </summary>
        async Task SetHighlightedOnIssues(
            IReadOnlyCollection<PlanViewerIssueViewModel> issues,
            IReadOnlyCollection<IssueHighlightedStateSession> highlightedProcessSessions)
        {

            // Highlighted issue ids are sorted by the Order of the session that matched them, with
            // ties kept in collection order.
            await this.InvokeScript(
                "jsWrapper.planViewer.issues.setHighlighted",
                from s in highlightedProcessSessions
                from n in issues
                where n.Match(s.SpecificRelevantIssueHighlightedState)
                orderby s.Order ascending
                select n.Id
            );
        }
        #endregion
    }
}
