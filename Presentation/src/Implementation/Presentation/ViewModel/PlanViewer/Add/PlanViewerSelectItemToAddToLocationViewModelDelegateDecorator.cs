/*
 * Wraps a plan viewer add delegate so that placing an item offers only the current location
 * context's location. The creatable issue and process profiles pass straight through to the inner
 * delegate; only the location lookup is replaced.
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.PlanViewer.Add;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.Add
{
    public class PlanViewerSelectItemToAddToLocationViewModelDelegateDecorator
        : IPlanViewerSelectItemToAddViewModelDelegate
    {
        private readonly IPlanViewerSelectItemToAddViewModelDelegate _innerDelegate;
        /// <summary>
        /// Source of the single location offered. It is read on each GetLocationsAsync call rather
        /// than captured at construction.
        /// </summary>
        private readonly ILocationContext _locationContext;

        public PlanViewerSelectItemToAddToLocationViewModelDelegateDecorator(
            IPlanViewerSelectItemToAddViewModelDelegate innerDelegate,
            ILocationContext locationContext
        )
        {
            innerDelegate.AssertNotNull(nameof(innerDelegate));
            _innerDelegate = innerDelegate;
            _locationContext = locationContext;
        }

        public Task<IReadOnlyList<IIssueProfile>> GetCreatableIssueProfilesAsync()
        {
            return _innerDelegate.GetCreatableIssueProfilesAsync();
        }

        public Task<IReadOnlyList<IProcessProfile>> GetCreatableProcessProfilesAsync()
        {
            return _innerDelegate.GetCreatableProcessProfilesAsync();
        }

        public Task<IReadOnlyList<ILocation>> GetLocationsAsync(IDrawing drawing)
        {
            // The drawing argument is ignored. The result is always a one-element list holding the
            // context's current location, and the task is returned already completed.
            return Task.FromResult<IReadOnlyList<ILocation>>(
                new[] { _locationContext.Location }.ToList()
            );
        }
    }
}
