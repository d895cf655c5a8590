/*
 * A plan viewer control delegate that does nothing. It exposes no drill-downs, locations, issues
 * or processes, reports every feature as disabled, and ignores every selection, move, placement
 * and more-actions callback. Its data properties are settable, so a caller can replace the empty
 * streams or set a drawing context to show fixed content with no interaction.
 */
using Business.Contract.Model.Drawing;
using Common.Reactive;
using Presentation.Contract.Context;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.Control
{
    public class StaticPlanViewerControlDelegate
        : DisposableReactiveObject,
            IPlanViewerControlDelegate
    {
        /// <summary>
        /// Stays null unless assigned; ChangeDrawingAsync does not update it.
        /// </summary>
        public IDrawingContext Drawing { get; set; }

        /// <summary>
        /// Each default stream emits one empty sequence and then completes, so subscribers get an
        /// empty result at once instead of waiting.
        /// </summary>
        public IObservable<IEnumerable<IDrillDownContext>> DrillDowns { get; set; } =
            Observable.Return(Enumerable.Empty<IDrillDownContext>());

        public IObservable<IEnumerable<ILocationContext>> Locations { get; set; } =
            Observable.Return(Enumerable.Empty<ILocationContext>());

        public IObservable<IEnumerable<IIssueWithStatusContext>> Issues { get; set; } =
            Observable.Return(Enumerable.Empty<IIssueWithStatusContext>());

        public IObservable<IEnumerable<IProcessWithStatusContext>> Processes { get; set; } =
            Observable.Return(Enumerable.Empty<IProcessWithStatusContext>());

        /// <summary>
        /// The Reactive attribute makes ReactiveUI.Fody weave change notification into this setter,
        /// so observers see assignments even though nothing in this class sets it.
        /// </summary>
        [Reactive]
        public EntityCreationContext? LatestCreatedEntityContext { get; set; }

        /// <summary>
        /// Completes immediately without loading the drawing or changing Drawing.
        /// </summary>
        public Task ChangeDrawingAsync(IDrawing drawing)
        {
            return Task.CompletedTask;
        }

        public bool IsFeatureEnabled(PlanViewFeature planViewFeature)
        {
            return false;
        }

        public void OnDrillDownSelected(IDrillDownContext drillDownContext)
        { }

        public void OnItemMoved(BaseItemMoveSession itemMoveSession)
        { }

        public void OnItemPlaced(BaseItemPlaceAndAddSession itemPlacementSession)
        { }

        public void OnItemsMoreAction(IEnumerable<IPlanViewerItemContext> items)
        { }

        public void OnItemsSelected(IEnumerable<IPlanViewerItemContext> items)
        { }

        public void OnLocationMoved(LocationMoveSession locationMoveSession)
        { }

        public void OnLocationPlaced(LocationPlacementSession locationPlacementSession)
        { }

        public void OnLocationsSelected(IEnumerable<ILocationContext> locationContexts)
        { }

        public void OnLocationsMoreActions(IEnumerable<ILocationContext> locations)
        { }
    }
}
