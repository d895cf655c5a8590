/*
 * Supplies the plan viewer add flow with creatable issue profiles, creatable process profiles and
 * the locations of a drawing by querying the business services. Each method awaits an aggregate
 * from its service, projects out only the profile or location, and returns a new list.
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Process;
using Common.Extension;
using Presentation.ViewModel.PlanViewer.Add;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.Add
{
    public class PlanViewerSelectItemToAddViewModelDelegate
        : IPlanViewerSelectItemToAddViewModelDelegate
    {
        private readonly IIssueService _issueService;
        private readonly IProcessService _processService;
        private readonly IDrawingService _drawingService;

        public PlanViewerSelectItemToAddViewModelDelegate(
            IIssueService issueService,
            IProcessService processService,
            IDrawingService drawingService
        )
        {
            issueService.AssertNotNull(nameof(issueService));
            processService.AssertNotNull(nameof(processService));
            drawingService.AssertNotNull(nameof(drawingService));
            _issueService = issueService;
            _processService = processService;
            _drawingService = drawingService;
        }

        public async Task<IReadOnlyList<IIssueProfile>> GetCreatableIssueProfilesAsync()
        {
            var aggregate = await _issueService.GetCreatableIssueProfilesAggregateAsync();
            // Unwraps each aggregate to its IssueProfile, keeping the order the service returned.
            return aggregate.Select(agg => agg.IssueProfile).ToList();
        }

        public async Task<IReadOnlyList<IProcessProfile>> GetCreatableProcessProfilesAsync()
        {
            var aggregate = await _processService.GetCreatableProcessProfilesAggreagteAsync();
            // The same projection for process profiles, keeping only ProcessProfile from each
            // aggregate.
            return aggregate.Select(agg => agg.ProcessProfile).ToList();
        }

        public async Task<IReadOnlyList<ILocation>> GetLocationsAsync(IDrawing drawing)
        {
            // ObserveLocations is a stream, and FirstAsync takes only its first emission as a
            // snapshot, so later location changes are not reflected. A stream that completes
            // without emitting makes the await fail with an InvalidOperationException.
            var aggregate = await _drawingService.ObserveLocations(drawing).FirstAsync();
            return aggregate.Select(agg => agg.Location).ToList();
        }
    }
}
