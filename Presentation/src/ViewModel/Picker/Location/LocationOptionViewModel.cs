/*
 * Represents one location on a given drawing as a picker option, with the location's id and title
 * as its id and text. Both the drawing and the location are passed through AssertNotNull at
 * construction, so the accessors read the fields without null checks.
 */
using System.Reactive.Linq;
using Business.Contract.Model.Drawing;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Model.Location;
using Common.Extension;
using Business.Contract.Service.Location;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.ViewModel.Picker.Location
{
    public class LocationOptionViewModel : BaseOptionViewModel
    {
        private readonly IDrawing _drawing;
        private readonly ILocation _location;

        public LocationOptionViewModel(IDrawing drawing, ILocation location)
        {
            drawing.AssertNotNull(nameof(drawing));
            location.AssertNotNull(nameof(location));
            _drawing = drawing;
            _location = location;
        }

        public override string Id => _location.Id;

        public override string Text => _location.Title;

        /// <summary>
        /// Option and Location return the same location. The coordinates picker's adapter reads
        /// Option.Title and Drawing.Title for display.
        /// </summary>
        internal ILocation Option => _location;

        internal IDrawing Drawing => _drawing;

        internal ILocation Location => _location;
    }

}
