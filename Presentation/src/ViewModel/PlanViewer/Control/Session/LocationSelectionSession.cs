/*
 * Selection session whose confirmed result is a location view model. It keeps the given id
 * sequence as passed, without copying or enumerating it.
 */
using System.Collections.Generic;
using Presentation.ViewModel.PlanViewer.ItemViewModel;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public class LocationSelectionSession : BaseItemSelectionSession<PlanViewerLocationViewModel>
    {
        public LocationSelectionSession(IEnumerable<string> locationIds)
        {
            LocationIds = locationIds;
        }

        public IEnumerable<string> LocationIds { get; }
    }
}
