/*
 * Pairs a chosen subcategory with the locations where it may be added. Values are stored as given
 * without checks, so a default instance holds nulls.
 */
using System.Collections.Generic;
using Business.Contract.Model.Category;
using Business.Contract.Model.Location;

#nullable enable
namespace Presentation.ViewModel.PlanViewer.Add
{
    public struct PlanViewerItemToAddSelectionResult
    {
        public PlanViewerItemToAddSelectionResult(ISubcategory subcategory, IEnumerable<ILocation> allowedLocations)
        {
            Subcategory = subcategory;
            AllowedLocations = allowedLocations;
        }

        public ISubcategory Subcategory { get; }
        public IEnumerable<ILocation> AllowedLocations { get; }
    }
}
