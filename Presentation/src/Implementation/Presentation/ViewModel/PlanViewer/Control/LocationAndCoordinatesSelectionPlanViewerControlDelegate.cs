/*
 * Plan viewer delegate for picking a location that also reports where on the drawing an item was
 * placed. Plain location selections from the base class reach the tuple observer with a null
 * point. A completed item placement sends its location together with the placement coordinates.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Business.Contract.Service.Drawing;
using Common.Drawing;
using Common.Extension;
using DynamicData;
using Presentation.Contract.Context;
using Presentation.Contract.Service.PlanViewer;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.Control
{
    public class LocationAndCoordinatesSelectionPlanViewerControlDelegate : LocationSelectionPlanViewerControlDelegate
    {
        /// <summary>
        /// The base class reports only an ILocation, so an adapter observer wraps each one as
        /// (location, null) and forwards it to the coordinate observer.
        /// </summary>
        public LocationAndCoordinatesSelectionPlanViewerControlDelegate(IDrawingService drawingService, Func<IDrawing, IObservableList<ILocationContext>> locationResolver, IObserver<(ILocation Location, PointD? Point)> locationAndCoordinatesSelectionObserver, IPlanViewerNavigationService planViewerNavigationService, bool allowDrillDownNavigation) : base(drawingService, locationResolver, Observer.Create<ILocation>(location => locationAndCoordinatesSelectionObserver.OnNext((location, null))), planViewerNavigationService, allowDrillDownNavigation)
        {
            locationAndCoordinatesSelectionObserver.AssertNotNull(nameof(locationAndCoordinatesSelectionObserver));

            _locationAndCoordinatesSelectionObserver = locationAndCoordinatesSelectionObserver;
        }

        private readonly IObserver<(ILocation Location, PointD? Point)> _locationAndCoordinatesSelectionObserver;

        /// <summary>
        /// Does not call the base implementation; the session's location and coordinates go
        /// straight to the observer as one tuple.
        /// </summary>
        public override void OnItemPlaced(BaseItemPlaceAndAddSession itemPlacementSession)
        {
            _locationAndCoordinatesSelectionObserver.OnNext((itemPlacementSession.Location, itemPlacementSession.Coordinates));
        }
    }
}
