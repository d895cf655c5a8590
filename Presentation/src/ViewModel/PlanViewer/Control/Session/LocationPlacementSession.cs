/*
 * Placement session for a new location on a drawing. The id comes from the supplied factory, which
 * runs once in the base call, before the drawing is asserted not null.
 */
using System;
using Common.Extension;
using Business.Contract.Model.Drawing;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public class LocationPlacementSession : BaseItemPlacementSession
    {
        private readonly IDrawing _drawing;

        internal LocationPlacementSession(Func<string> idFactory, IDrawing drawing)
            : base(idFactory())
        {
            drawing.AssertNotNull(nameof(drawing));
            _drawing = drawing;
        }

        public string LocationId => ItemId;

        internal IDrawing Drawing => _drawing;
    }
}
