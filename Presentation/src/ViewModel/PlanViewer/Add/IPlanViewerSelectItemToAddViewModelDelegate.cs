/*
 * Loads data for adding an item on a plan: the issue and process profiles that can be created, and
 * the locations on a given drawing, each as a read-only list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;

namespace Presentation.ViewModel.PlanViewer.Add
{
    public interface IPlanViewerSelectItemToAddViewModelDelegate
    {
        public Task<IReadOnlyList<IIssueProfile>> GetCreatableIssueProfilesAsync();

        public Task<IReadOnlyList<IProcessProfile>> GetCreatableProcessProfilesAsync();

        public Task<IReadOnlyList<ILocation>> GetLocationsAsync(IDrawing drawing);
    }
}
