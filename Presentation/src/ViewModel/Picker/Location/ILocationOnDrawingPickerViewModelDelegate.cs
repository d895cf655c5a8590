/*
 * Feeds the location-on-drawing picker: drawings, each paired with whether it can be selected, and
 * the location options for a chosen drawing.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Drawing;
using Business.Contract.Service.Drawing;

namespace Presentation.ViewModel.Picker.Location
{
    public interface ILocationOnDrawingPickerViewModelDelegate
    {
        IObservable<IEnumerable<(IDrawingAggregate drawingAggregate, bool isSelectable)>> ObserveDrawings();

        IObservable<IEnumerable<LocationOptionViewModel>> ObserveLocations(IDrawing drawing);
    }
}
