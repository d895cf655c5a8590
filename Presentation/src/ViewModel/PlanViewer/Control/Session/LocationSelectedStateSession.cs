/*
 * Selected-state session for a location. The location's Id is copied into ItemId once, after the
 * not-null assertion, and the location itself is not stored.
 */
using System;
using Common.Extension;
using Business.Contract.Model.Location;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public class LocationSelectedStateSession : BaseItemSelectedStateSession
    {
        public LocationSelectedStateSession(Action onItemSelectedCallback, ILocation location)
            : base(onItemSelectedCallback)
        {
            location.AssertNotNull(nameof(location));
            ItemId = location!.Id;
        }

        public override string ItemId { get; }
    }
}
