/*
 * Move session for an existing location. Unlike the issue and process move sessions, it derives
 * directly from BaseItemPlacementSession, and LocationId is another name for ItemId.
 */
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Business.Contract.Model.Location;
using Presentation.Contract.Icon;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public class LocationMoveSession : BaseItemPlacementSession
    {
        private readonly ILocation _location;

        /// <summary>
        /// location?.Id lets a null location reach the assertion instead of failing while the base
        /// argument is built.
        /// </summary>
        internal LocationMoveSession(ILocation location)
            : base(location?.Id)
        {
            location.AssertNotNull(nameof(location));
            _location = location;
        }

        public string LocationId => ItemId;

        internal ILocation Location => _location;
    }
}
