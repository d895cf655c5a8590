/*
 * Lets the user pick a location on a plan: it shows the locations, and optionally the drill-down
 * links, of the current drawing, and reports the first picked location to an observer.
 * ChangeDrawingAsync loads a drawing. It replaces the Drawing context and rebinds two source lists
 * through serial disposables, so only the latest drawing's streams feed them. Locations and
 * DrillDowns read those lists, while issues and processes are always empty. The item and location
 * move, place and action callbacks do nothing here but are virtual, so subclasses can add
 * behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Issue;
using Common.Extension;
using Common.Reactive;
using Common.Reactive.Extensions;
using DynamicData;
using Presentation.Contract.Context;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Extension.Entity.Drawing;
using Presentation.Extension.Entity.Location;
using Presentation.Implementation.Context;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using ReactiveUI.Fody.Helpers;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.Control
{
    public class LocationSelectionPlanViewerControlDelegate : DisposableReactiveObject,
                                                              IPlanViewerControlDelegate
    {
        private readonly IDrawingService                                                _drawingService;
        /// <summary>
        /// Called once on each ChangeDrawingAsync to get the observable list of location contexts
        /// for that drawing.
        /// </summary>
        private readonly Func<IDrawing, IObservableList<ILocationContext>>              _locationResolver;
        /// <summary>
        /// Gets the Location of the first context in each non-empty location selection.
        /// </summary>
        private readonly IObserver<ILocation>                                           _locationSelectionObserver;
        private readonly IPlanViewerNavigationService                                   _planViewerNavigationService;
        /// <summary>
        /// When false, drill-downs are never loaded and OnDrillDownSelected ignores every call, so
        /// no navigation happens.
        /// </summary>
        private readonly bool                                                           _allowDrillDownNavigation;
        /// <summary>
        /// Backs Locations; its content is filled by the binding made for the current drawing.
        /// </summary>
        private readonly SourceList<ILocationContext>                                   _locationSourceList;
        private readonly SourceList<IDrillDownContext>                                  _dillDownSourceList;
        /// <summary>
        /// Holds the active location binding; assigning a new one disposes the previous, so an
        /// earlier drawing's stream stops writing into the list.
        /// </summary>
        private readonly SerialDisposable                                               _locationBindingSerialDisposable;
        private readonly SerialDisposable                                               _drillDownBindingSerialDisposable;

        public LocationSelectionPlanViewerControlDelegate(IDrawingService drawingService,
                                                          Func<IDrawing, IObservableList<ILocationContext>> locationResolver,
                                                          IObserver<ILocation> locationSelectionObserver,
                                                          IPlanViewerNavigationService planViewerNavigationService,
                                                          bool allowDrillDownNavigation)
        {
            // Validate
            drawingService.AssertNotNull(nameof(drawingService));
            locationResolver.AssertNotNull(nameof(locationResolver));
            locationSelectionObserver.AssertNotNull(nameof(locationSelectionObserver));
            planViewerNavigationService.AssertNotNull(nameof(planViewerNavigationService));

            // Assign
            _drawingService              = drawingService;
            _locationResolver            = locationResolver;
            _locationSelectionObserver   = locationSelectionObserver;
            _planViewerNavigationService = planViewerNavigationService;
            _allowDrillDownNavigation    = allowDrillDownNavigation;

            // Properties
            _locationSourceList  = new SourceList<ILocationContext>();
            _dillDownSourceList  = new SourceList<IDrillDownContext>();

            // Delegates
            _locationBindingSerialDisposable    = new SerialDisposable().DisposeWith(Disposables);
            // Both serial disposables are registered with Disposables, so disposing the delegate
            // also ends whatever bindings are active.
            _drillDownBindingSerialDisposable   = new SerialDisposable().DisposeWith(Disposables);
        }

        [Reactive]
        public EntityCreationContext? LatestCreatedEntityContext { get; set; }

        [Reactive]
        public IDrawingContext Drawing { get; private set; }

        /// <summary>
        /// Each subscriber connects to the list and gets a whole-collection snapshot on each
        /// change, starting with the current content.
        /// </summary>
        public IObservable<IEnumerable<IDrillDownContext>> DrillDowns => _dillDownSourceList.Connect().ToCollection();

        public IObservable<IEnumerable<ILocationContext>> Locations => _locationSourceList.Connect().ToCollection();

        /// <summary>
        /// Location selection shows no issues or processes, so these emit one empty collection.
        /// </summary>
        public IObservable<IEnumerable<IIssueWithStatusContext>> Issues => Observable.Return(Enumerable.Empty<IIssueWithStatusContext>());

        public IObservable<IEnumerable<IProcessWithStatusContext>> Processes => Observable.Return(Enumerable.Empty<IProcessWithStatusContext>());

        public Task ChangeDrawingAsync(IDrawing drawing)
        {
            // Drawing is set before the bindings change, so observers of Drawing see the new
            // drawing while the lists may still hold the old one's content.
            Drawing = new DrawingContext
            {
                Drawing = drawing
            };

            // Observe locations
            var locationContextCollection = _locationResolver(drawing).Connect().ToCollection();
            // Replacing the serial disposable's content drops the previous drawing's location
            // subscription before this one takes over.
            _locationBindingSerialDisposable.Disposable = locationContextCollection
                                                          .BindToSourceList(_locationSourceList)
                                                          .Subscribe();

            // Observe drilldowns
            if (_allowDrillDownNavigation)
            {
                // Each drill-down aggregate from the drawing service is mapped with
                // ToDrillDownContext before being bound into the drill-down list. When navigation
                // is off, this list is never filled.
                _drillDownBindingSerialDisposable.Disposable = _drawingService
                                                               .ObserveDrillDowns(drawing)
                                                               .Select(aggs => aggs.Select(agg => agg.ToDrillDownContext()))
                                                               .BindToSourceList(_dillDownSourceList)
                                                               .Subscribe();
            }

            // All work is done by subscriptions set up synchronously, so an already completed task
            // is returned.
            return Task.CompletedTask;
        }

        public virtual void OnDrillDownSelected(IDrillDownContext drillDownContext)
        {
            // Safety
            var drawing = drillDownContext?.DrillDown?.LinkedDrawing;
            // A null context, a missing DrillDown, no linked drawing or disabled navigation all
            // end the call without navigating.
            if (drawing == null || !_allowDrillDownNavigation) return;

            _planViewerNavigationService.NavigateTo(drawing);
        }

        /// <summary>
        /// Item selection has no effect in location selection mode.
        /// </summary>
        public virtual void OnItemsSelected(IEnumerable<IPlanViewerItemContext> items)
        {
        }

        public virtual void OnItemMoved(BaseItemMoveSession itemMoveSession)
        {
        }

        public virtual void OnItemPlaced(BaseItemPlaceAndAddSession itemPlacementSession)
        {
        }

        public virtual void OnItemsMoreAction(IEnumerable<IPlanViewerItemContext> items)
        {
        }

        /// <summary>
        /// Location editing is ignored here; only selection is reported.
        /// </summary>
        public virtual void OnLocationMoved(LocationMoveSession locationMoveSession)
        {
        }

        public virtual void OnLocationPlaced(LocationPlacementSession locationPlacementSession)
        {
        }

        public virtual void OnLocationsSelected(IEnumerable<ILocationContext> locationContexts)
        {
            // Safety
            var firstLocationContext = locationContexts.FirstOrDefault();
            // An empty selection reports nothing to the observer.
            if (firstLocationContext == null) return;

            // Select the first one here.
            _locationSelectionObserver.OnNext(firstLocationContext.Location);
        }

        /// <summary>
        /// Extra location actions have no effect in this delegate.
        /// </summary>
        public virtual void OnLocationsMoreActions(IEnumerable<ILocationContext> locations)
        {
        }
    }
}
