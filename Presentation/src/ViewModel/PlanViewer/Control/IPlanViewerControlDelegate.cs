/*
 * Bridges the plan viewer control and its host: it exposes the current drawing and observable
 * streams of drill-downs, locations, issues and processes to render, and it receives callbacks
 * when the user selects, places or moves items and locations, or asks for more actions on them. It
 * also raises property change notifications and is disposable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Presentation.Contract.Context;
using Presentation.ViewModel.PlanViewer.Control.Session;

namespace Presentation.ViewModel.PlanViewer.Control
{
    /// <summary>
    /// The delegate that allow consumption of the plan viewer control
    /// </summary>
    public interface IPlanViewerControlDelegate : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Nullable and settable, so either side can record or clear the context of the last
        /// created entity.
        /// </summary>
        EntityCreationContext? LatestCreatedEntityContext { get; set; }
        Task ChangeDrawingAsync(Business.Contract.Model.Drawing.IDrawing drawing);
        IDrawingContext Drawing { get; }
        IObservable<IEnumerable<IDrillDownContext>> DrillDowns { get; }
        IObservable<IEnumerable<ILocationContext>> Locations { get; }
        IObservable<IEnumerable<IIssueWithStatusContext>> Issues { get; }
        IObservable<IEnumerable<IProcessWithStatusContext>> Processes { get; }

        void OnDrillDownSelected(IDrillDownContext drillDown);
        void OnItemsSelected(IEnumerable<IPlanViewerItemContext> items);
        void OnItemPlaced(BaseItemPlaceAndAddSession itemPlacementSession);
        void OnItemMoved(BaseItemMoveSession itemMoveSession);
        void OnItemsMoreAction(IEnumerable<IPlanViewerItemContext> items);
        void OnLocationsSelected(IEnumerable<ILocationContext> locations);
        void OnLocationPlaced(LocationPlacementSession locationPlacementSession);
        void OnLocationMoved(LocationMoveSession locationMoveSession);
        void OnLocationsMoreActions(IEnumerable<ILocationContext> locations);
    }
}
