using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Presentation.ViewModel.Item.Profile;
using Presentation.ViewModel.PlanViewer.ItemViewModel;

namespace Presentation.ViewModel.PlanViewer.Control
{
    /// <summary>
    /// Control the plan viewer control
    /// </summary>
    public interface IPlanViewerController
    {
        /// <summary>
        /// This trigger the plan viewer control into select location mode where users can select any number of location,
        /// drill down to any level of location if needed, pan around the drawing to select across drawing but not across
        /// components until a location is selected. 
        /// </summary>
        Task<PlanViewerLocationViewModel> SelectLocationAsync(
            IEnumerable<string> locationIds = null
        );

        /// <summary>
        /// Each Start method puts the control into an interactive mode that ends through a delegate
        /// callback.
        /// </summary>
        void StartAddingLocation();

        /// <summary>
        /// The options decide which profile and location steps are shown or skipped.
        /// </summary>
        void StartAddingItem(IPlanViewerItemCreationOptions planViewerItemCreationOptions);

        void StartMovingLocation(ILocation location);

        void StartMovingIssue(IIssue issue);

        void StartMovingProcess(IProcess process);

    }
}
