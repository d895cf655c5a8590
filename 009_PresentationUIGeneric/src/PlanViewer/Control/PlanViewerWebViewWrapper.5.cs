using Common.Extension;
using Common.Logger;
using Common.Reactive;
using DynamicData;
using DynamicData.Binding;
using Newtonsoft.Json;
using Presentation.Contract.Provider;
using Presentation.Contract.WebView;
using Presentation.UI.Generic.Command.VirtualPageNavigator;
using Presentation.UI.Generic.Command.VirtualPageTranslator;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using Presentation.ViewModel.Resource;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Common.Drawing;
using Common.Scheduler;

namespace Presentation.UI.Generic.PlanViewer.Control
{
    public partial class PlanViewerWebViewWrapper :
        DisposableReactiveObject,
        IPlanViewerLegendImageProvider
    {
        private void InitDrawing(PlanViewerDrawingViewModel drawingViewModel)
        {
            // Assigning to the serial disposable disposes the previous drawing's subscriptions, so
            // only one drawing drives the view at a time.
            var drawingDisposables = new CompositeDisposable();
            drawingSerialDisposable.Disposable = drawingDisposables;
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
                        _logger.Error(ex);
                    }).DisposeWith(drawingDisposables);
        }

        /// <summary>
        /// Location updates wait until all three inputs have produced a value and the drawing is
        /// loaded.
        /// </summary>
        private void InitLocation(ReadOnlyObservableCollection<PlanViewerLocationViewModel> locations)
        {
            var locationDisposables = new CompositeDisposable();
            // Replacing the serial disposable tears down the previous location pipeline before the
            // new one starts.
            locationSerialDisposable.Disposable = locationDisposables;
            
            var locationsObservable = locations.ToObservableChangeSet(x => x.Id).AsObservableCache();
            var highlightedStateSessionObservable = highlightedStateSessions
                                                    .Select(x => x.ToLocationHighlightedStateSessions());
            var selectedStateSessionObservable = selectedStateSessions
                                                .Select(x => x.ToLocationSelectedStateSessions());
            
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
                .Do(x =>
                {
                    // Marked dirty right away, before the throttle, so callers see pending camera
                    // work during the quiet period.
                    CameraCenterIsDirty = true;
                })
                .Throttle(throttleTimeSpan)
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Select(CenterPlanViewerAsync)
                .Switch()
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Subscribe(
                    UpdateLocationVirtualState,
                    OnError)
                .DisposeWith(locationDisposables);
        }
    }
}
