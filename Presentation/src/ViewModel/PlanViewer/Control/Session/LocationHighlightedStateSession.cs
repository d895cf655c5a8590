/*
 * Highlighted-state session for a location. The constructor asserts the location is not null, and
 * ItemId reads that location's Id on every access.
 */
using System;
using Common.Extension;
using Business.Contract.Model.Location;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public class LocationHighlightedStateSession : BaseItemHighlightedStateSession
    {
        private readonly ILocation _location;

        public LocationHighlightedStateSession(Action onItemHighlightedCallback, ILocation location)
            : base(onItemHighlightedCallback)
        {
            location.AssertNotNull(nameof(location));
            _location = location;
        }

        public override string ItemId => _location.Id;
    }
}
