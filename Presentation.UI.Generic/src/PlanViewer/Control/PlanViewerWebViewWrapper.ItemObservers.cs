/*
 * Builds the reactive pipelines that feed the plan viewer: one loads the current drawing and
 * re-centres the camera, and three others push locations, issues and processes. Each Observe
 * method puts its subscriptions in a new CompositeDisposable and assigns it to the given
 * SerialDisposable, so calling it again tears down the previous pipeline. DrawingIsDirty is the
 * shared gate: the drawing pipeline sets it before a load and clears it once _loadedDrawingSubject
 * carries that drawing's id, and the item pipelines drop emissions while it is set. Item pipelines
 * mark their kind dirty, throttle, run the update on the main thread through Switch, then mark
 * clean or log.
 */
using Common.Contract;
using Common.Extension;
using Common.Logger;
using Common.Reactive;
using DynamicData;
using DynamicData.Binding;
using Newtonsoft.Json;
using Presentation.Contract.Provider;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using Presentation.ViewModel.Resource;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Common.Drawing;

namespace Presentation.UI.Generic.PlanViewer.Control
{
    public partial class PlanViewerWebViewWrapper :
        DisposableReactiveObject,
        IPlanViewerLegendImageProvider
    {
        /// <summary>
        /// Two pipelines share drawingDisposables: one loads the drawing whenever its id or
        /// resource changes to a usable pair, the other re-centres on the control's Center once
        /// that drawing is loaded. WhenAnyValue emits the current pair at once, so a drawing that
        /// is already set is loaded on subscribe.
        /// </summary>
        private void ObserveDrawing(PlanViewerDrawingViewModel drawingViewModel, SerialDisposable drawingSerialDisposable, TimeSpan throttleTimeSpan,
            IObservable<IReadOnlyCollection<BaseItemHighlightedStateSession>> highlightedStateSessions, IObservable<IReadOnlyCollection<BaseItemSelectedStateSession>> selectedStateSessions)
        {
            // Assigning to the serial disposable disposes the previous drawing's subscriptions, so
            // only one drawing drives the view at a time.
            var drawingDisposables = new CompositeDisposable();
            drawingSerialDisposable.Disposable = drawingDisposables;
            // Pairs with a null id, a null resource or an Undefined format fail the pattern and
            // are dropped; for example, id "d1" with an Undefined format never triggers a load.
            // Switch stops listening to an earlier SetDrawingAsync once a newer pair arrives.
            // Unsubscribing from a task-based observable does not cancel the task, so the older
            // load still runs but its outcome is ignored.
            drawingViewModel
                .WhenAnyValue(
                    x => x.Id,
                    x => x.DrawingResource,
                    (id, resource) => new { Id = id, DrawingResource = resource })
                .Where(x => x is { Id: { }, DrawingResource.FileFormatType: not FileFormatType.Undefined })
                .Do(x =>
                {
                    // Clearing the loaded id first stops the centre pipeline, which filters on the
                    // loaded id matching this drawing, from re-centring on a drawing that is being
                    // replaced.
                    if (_loadedDrawingSubject.Value != x.Id)
                    {
                        _loadedDrawingSubject.OnNext(null);
                    }
                })
                .Do(d =>
                {
                    // Set before the load starts so location updates, which wait for
                    // DrawingIsDirty to be false, hold off until this drawing id is published as
                    // loaded.
                    DrawingIsDirty = true;
                    // One-shot listener per emission; it is tied to drawingDisposables, so
                    // swapping drawings drops any listener still waiting.
                    _loadedDrawingSubject
                        .Where(_ => _ == d.Id)
                        .Take(1)
                        .Subscribe(_ =>
                        {
                            DrawingIsDirty = false;
                        }).DisposeWith(drawingDisposables);
                })
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Select(d => SetDrawingAsync(d.Id, d.DrawingResource).ToObservable())
                .Switch()
                .Subscribe(
                    _ => { },
                    ex => _logger.Error(ex))
                .DisposeWith(drawingDisposables);
            
            // Re-centres only once the current drawing has finished loading, and skips repeated or
            // null centres.
            this
                .WhenAnyValue(x => x._planViewerControlViewModel.Center)
                .CombineLatest(_loadedDrawingSubject, (center, loadedDrawingId) => new { Center = center, LoadedDrawingId = loadedDrawingId })
                .Where(x => x.LoadedDrawingId == drawingViewModel.Id)
                .Select(x => x.Center)
                .DistinctUntilChanged()
                .Where(p => p.HasValue)
                .Select(p => p!.Value)
                .Do(x => CameraCenterIsDirty = true)
                .Select(center => CenterPlanViewerAsync(center).ToObservable())
                .Switch()
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Subscribe(a =>
                    {
                        // Switch drops a superseded centring, so only the latest completed call
                        // clears the flag.
                        CameraCenterIsDirty = false;
                    },
                    ex =>
                    {
                        // An error ends this subscription under Rx rules, so centring stops for
                        // this drawing until ObserveDrawing runs again; the load pipeline behaves
                        // the same way.
                        _logger.Error(ex);
                    }).DisposeWith(drawingDisposables);
        }

        /// <summary>
        /// Location updates wait until all three inputs have produced a value and the drawing is
        /// loaded.
        /// </summary>
        private void ObserveLocations(ReadOnlyObservableCollection<PlanViewerLocationViewModel> locations, SerialDisposable locationSerialDisposable, TimeSpan throttleTimeSpan,
            IObservable<IReadOnlyCollection<BaseItemHighlightedStateSession>> highlightedStateSessions, IObservable<IReadOnlyCollection<BaseItemSelectedStateSession>> selectedStateSessions)
        {
            // When DrawingIsDirty turns false again, CombineLatest emits at once with the latest
            // locations and sessions, so changes dropped during a load are caught up, not lost.
            var locationDisposables = new CompositeDisposable();
            // Replacing the serial disposable tears down the previous location pipeline before the
            // new one starts.
            locationSerialDisposable.Disposable = locationDisposables;
            
            // The cache holds one entry per Id, so locations sharing an Id collapse into one, the
            // later replacing the earlier.
            var locationsObservable = locations.ToObservableChangeSet(x => x.Id).AsObservableCache();
            // ToList builds a new list on every session emission, so any highlight change, even
            // one touching no location, re-runs the pipeline; with no location sessions it passes
            // an empty list.
            var highlightedStateSessionObservable = highlightedStateSessions
                                                    .Select(x => x.OfType<LocationHighlightedStateSession>().ToList());
            // Selection sessions are filtered the same way. Each session stream must emit once
            // before CombineLatest yields anything.
            var selectedStateSessionObservable = selectedStateSessions
                                                .Select(x => x.OfType<LocationSelectedStateSession>().ToList());
            
            // AutoRefresh re-emits when a location's properties change, not only on add or remove.
            locationsObservable
                .Connect(suppressEmptyChangeSets: true)
                .AutoRefresh()
                .ToCollection()
                .CombineLatest(
                    this.WhenAnyValue(x => x.DrawingIsDirty),
                    highlightedStateSessionObservable,
                    selectedStateSessionObservable,
                    (locationViewModels, drawingIsDirty, highlightedSessions, selectedSessions) =>
                        (locationViewModels, drawingIsDirty, highlightedSessions, selectedSessions))
                .Where(x => x.Item2 == false)
                // Marked dirty right away, before the throttle, so callers see pending location
                // work during the quiet period.
                .Do(_ => MarkLocationsDirty())
                .Throttle(throttleTimeSpan)
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Select(x => UpdateLocations(x.locationViewModels, x.highlightedSessions, x.selectedSessions))
                .Switch()
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Subscribe(MarkLocationsClean, LogLocationsError)
                .DisposeWith(locationDisposables);
        }

        /// <summary>
        /// Runs the same gated, throttled pipeline as ObserveLocations, applied to issues and to
        /// the issue kinds of highlighted and selected sessions.
        /// </summary>
        private void ObserveIssues(ReadOnlyObservableCollection<PlanViewerIssueViewModel> issues, SerialDisposable issueSerialDisposable, TimeSpan throttleTimeSpan,
            IObservable<IReadOnlyCollection<BaseItemHighlightedStateSession>> highlightedStateSessions, IObservable<IReadOnlyCollection<BaseItemSelectedStateSession>> selectedStateSessions)
        {
            var issueDisposables = new CompositeDisposable();
            issueSerialDisposable.Disposable = issueDisposables;

            // Throttle example: with a 200 ms span and three changes 50 ms apart, MarkIssuesDirty
            // runs three times but UpdateIssues runs once, 200 ms after the last change. If a
            // later update starts before the earlier one finishes, Switch drops the earlier
            // result, so MarkIssuesClean runs only for the latest. After LogIssuesError the
            // subscription has ended.
            issues.ToObservableChangeSet(x => x.Id).AsObservableCache()
                .Connect()
                .AutoRefresh()
                .ToCollection()
                .CombineLatest(
                    this.WhenAnyValue(x => x.DrawingIsDirty),
                    highlightedStateSessions.Select(x => x.OfType<IssueHighlightedStateSession>().ToList()),
                    selectedStateSessions.Select(x => x.OfType<IssueSelectedStateSession>().ToList()),
                    (items, drawingIsDirty, highlightedSessions, selectedSessions) => (items, drawingIsDirty, highlightedSessions, selectedSessions))
                .Where(x => !x.drawingIsDirty)
                .Do(_ => MarkIssuesDirty())
                .Throttle(throttleTimeSpan)
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Select(x => UpdateIssues(x.items, x.highlightedSessions, x.selectedSessions))
                .Switch()
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Subscribe(MarkIssuesClean, LogIssuesError)
                .DisposeWith(issueDisposables);
        }

        /// <summary>
        /// Mirrors ObserveIssues for processes and the process kinds of the session streams.
        /// </summary>
        private void ObserveProcesses(ReadOnlyObservableCollection<PlanViewerProcessViewModel> processes, SerialDisposable processSerialDisposable, TimeSpan throttleTimeSpan,
            IObservable<IReadOnlyCollection<BaseItemHighlightedStateSession>> highlightedStateSessions, IObservable<IReadOnlyCollection<BaseItemSelectedStateSession>> selectedStateSessions)
        {
            var processDisposables = new CompositeDisposable();
            processSerialDisposable.Disposable = processDisposables;

            // AutoRefresh makes a change to any process property re-emit. While a drawing loads,
            // such changes are dropped by the filter and replayed by CombineLatest once
            // DrawingIsDirty is false.
            processes.ToObservableChangeSet(x => x.Id).AsObservableCache()
                .Connect()
                .AutoRefresh()
                .ToCollection()
                .CombineLatest(
                    this.WhenAnyValue(x => x.DrawingIsDirty),
                    highlightedStateSessions.Select(x => x.OfType<ProcessHighlightedStateSession>().ToList()),
                    selectedStateSessions.Select(x => x.OfType<ProcessSelectedStateSession>().ToList()),
                    (items, drawingIsDirty, highlightedSessions, selectedSessions) => (items, drawingIsDirty, highlightedSessions, selectedSessions))
                .Where(x => !x.drawingIsDirty)
                .Do(_ => MarkProcessesDirty())
                .Throttle(throttleTimeSpan)
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Select(x => UpdateProcesses(x.items, x.highlightedSessions, x.selectedSessions))
                .Switch()
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Subscribe(MarkProcessesClean, LogProcessesError)
                .DisposeWith(processDisposables);
        }
    }
}
