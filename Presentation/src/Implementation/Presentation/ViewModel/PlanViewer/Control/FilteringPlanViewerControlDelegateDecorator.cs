/*
 * Wraps another plan viewer control delegate and hides closed issues and processes unless the
 * filter view model's ShowClosedItems flag is set, while every other member passes straight
 * through to the inner delegate. The two filtered streams are built on first read. Each one
 * combines the inner delegate's Issues or Processes with that flag, so toggling the flag re-emits
 * the last known list filtered the new way without waiting for fresh data. Disposing the decorator
 * disposes the inner delegate, so the decorator owns it from construction on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.ViewModel.PlanViewer.Filter;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.Control
{
    /// <summary>
    /// Only Issues and Processes differ from the inner delegate; drawings, drill-downs, locations,
    /// selection and placement callbacks are forwarded unchanged.
    /// </summary>
    public class FilteringPlanViewerControlDelegateDecorator : IPlanViewerControlDelegate
    {
        private readonly IPlanViewerControlDelegate _innerDelegate;
        private readonly PlanViewerFilterViewModel _planViewerFilterViewModel;

        public FilteringPlanViewerControlDelegateDecorator(IPlanViewerControlDelegate innerDelegate, PlanViewerFilterViewModel planViewerFilterViewModel)
        {
            innerDelegate.AssertNotNull(nameof(innerDelegate));
            planViewerFilterViewModel.AssertNotNull(nameof(planViewerFilterViewModel));

            _innerDelegate = innerDelegate;
            _planViewerFilterViewModel = planViewerFilterViewModel;

            // Built on first read of Issues, so nothing subscribes or filters before a consumer
            // asks, and the Lazy then hands every caller the same observable. CombineLatest
            // produces nothing until both inputs have emitted once; WhenAnyValue supplies the
            // current flag at subscription. The throttle before the combine coalesces bursts of
            // issue lists. The one after coalesces a list and a flag change arriving close
            // together. Each drops any value followed by another within 10 ms.
            _lazyIssueObservable = new Lazy<IObservable<IEnumerable<IIssueWithStatusContext>>>(() =>
                _innerDelegate.Issues.Throttle(TimeSpan.FromMilliseconds(10)).CombineLatest(_planViewerFilterViewModel.WhenAnyValue(x => x.ShowClosedItems), (x, y) => (x, y)).Throttle(TimeSpan.FromMilliseconds(10)).Select(x =>
                {
                    var (value, show) = x;
                    // With closed items shown, the inner list is passed on as is, not copied.
                    if (show)
                    {
                        return value;
                    }
                    // Keeps only items whose latest status exists and is not terminal; a missing
                    // status counts as terminal and is hidden. For example, items with statuses
                    // open, closed and null yield just the open one. ToList fixes the result so
                    // the deferred Where is not re-run on each enumeration.
                    return value.Where(p => !(p.LatestStatus?.IsTerminal ?? true)).ToList();
                })
            );

            // Same pipeline as the issues, but closure is judged by LatestVirtualStatus rather
            // than LatestStatus.
            _lazyProcessObservable = new Lazy<IObservable<IEnumerable<IProcessWithStatusContext>>>(() =>
                _innerDelegate.Processes.Throttle(TimeSpan.FromMilliseconds(10)).CombineLatest(_planViewerFilterViewModel.WhenAnyValue(x => x.ShowClosedItems), (x, y) => (x, y)).Throttle(TimeSpan.FromMilliseconds(10)).Select(x =>
                {
                    var (value, show) = x;
                    if (show)
                    {
                        return value;
                    }
                    return value.Where(p => !(p.LatestVirtualStatus?.IsTerminal ?? true)).ToList();
                })
            );
        }

        /// <summary>
        /// Handlers are registered on the inner delegate itself, so this decorator raises no
        /// property changes of its own.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _innerDelegate.PropertyChanged += value; }
            remove { _innerDelegate.PropertyChanged -= value; }
        }

        public EntityCreationContext? LatestCreatedEntityContext
        {
            get { return _innerDelegate.LatestCreatedEntityContext; }
            set { _innerDelegate.LatestCreatedEntityContext = value; }
        }

        public IDrawingContext Drawing
        {
            get { return _innerDelegate.Drawing; }
        }

        public IObservable<IEnumerable<IDrillDownContext>> DrillDowns
        {
            get { return _innerDelegate.DrillDowns; }
        }

        public IObservable<IEnumerable<ILocationContext>> Locations
        {
            get { return _innerDelegate.Locations; }
        }
        
        private readonly Lazy<IObservable<IEnumerable<IIssueWithStatusContext>>> _lazyIssueObservable;
        
        public IObservable<IEnumerable<IIssueWithStatusContext>> Issues
        {
            get { return _lazyIssueObservable.Value; }
        }
        
        private readonly Lazy<IObservable<IEnumerable<IProcessWithStatusContext>>> _lazyProcessObservable;
        
        public IObservable<IEnumerable<IProcessWithStatusContext>> Processes
        {
            get { return _lazyProcessObservable.Value; }
        }

        /// <summary>
        /// Builds the same filtered issue stream as the lazy field, but returns a fresh pipeline on
        /// every call instead of a shared one.
        /// </summary>
        private IObservable<IEnumerable<IIssueWithStatusContext>> CreateFilteredIssues()
        {
            return _innerDelegate.Issues.Throttle(TimeSpan.FromMilliseconds(10)).CombineLatest(_planViewerFilterViewModel.WhenAnyValue(x => x.ShowClosedItems), (x, y) => (x, y)).Throttle(TimeSpan.FromMilliseconds(10)).Select(x =>
            {
                var (value, show) = x;
                if (show)
                {
                    return value;
                }
                return value.Where(p => !(p.LatestStatus?.IsTerminal ?? true)).ToList();
            });
        }

        /// <summary>
        /// Process counterpart of CreateFilteredIssues, filtering on LatestVirtualStatus and
        /// returning a new pipeline per call.
        /// </summary>
        private IObservable<IEnumerable<IProcessWithStatusContext>> CreateFilteredProcesses()
        {
            return _innerDelegate.Processes.Throttle(TimeSpan.FromMilliseconds(10)).CombineLatest(_planViewerFilterViewModel.WhenAnyValue(x => x.ShowClosedItems), (x, y) => (x, y)).Throttle(TimeSpan.FromMilliseconds(10)).Select(x =>
            {
                var (value, show) = x;
                if (show)
                {
                    return value;
                }
                return value.Where(p => !(p.LatestVirtualStatus?.IsTerminal ?? true)).ToList();
            });
        }

        public Task ChangeDrawingAsync(IDrawing drawing)
        {
            return _innerDelegate.ChangeDrawingAsync(drawing);
        }

        public void OnDrillDownSelected(IDrillDownContext drillDownContext)
        {
            _innerDelegate.OnDrillDownSelected(drillDownContext);
        }

        public void OnLocationsSelected(IEnumerable<ILocationContext> locationContexts)
        {
            _innerDelegate.OnLocationsSelected(locationContexts);
        }

        public void OnItemsSelected(IEnumerable<IPlanViewerItemContext> items)
        {
            _innerDelegate.OnItemsSelected(items);
        }

        public void OnItemPlaced(BaseItemPlaceAndAddSession itemPlacementSession)
        {
            _innerDelegate.OnItemPlaced(itemPlacementSession);
        }

        public void OnItemMoved(BaseItemMoveSession itemMoveSession)
        {
            _innerDelegate.OnItemMoved(itemMoveSession);
        }

        public void OnItemsMoreAction(IEnumerable<IPlanViewerItemContext> items)
        {
            _innerDelegate.OnItemsMoreAction(items);
        }

        public void OnLocationPlaced(LocationPlacementSession locationPlacementSession)
        {
            _innerDelegate.OnLocationPlaced(locationPlacementSession);
        }

        public void OnLocationMoved(LocationMoveSession locationMoveSession)
        {
            _innerDelegate.OnLocationMoved(locationMoveSession);
        }

        public void OnLocationsMoreActions(IEnumerable<ILocationContext> locations)
        {
            _innerDelegate.OnLocationsMoreActions(locations);
        }

        /// <summary>
        /// Ending the decorator also ends the wrapped delegate, so callers should not keep using
        /// the inner delegate after this.
        /// </summary>
        public void Dispose()
        {
            _innerDelegate.Dispose();
        }
    }
}
