using Business.Contract.Service.Search;

using Model = Business.Contract.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Location
{
    /// <summary>
    ///     Service providing location search with filter.
    /// </summary>
    public interface ILocationSearchService
    {
        /// <summary>
        ///     Search locations.
        /// </summary>
        Task<IReadOnlyList<ILocationSearchAggregate>> SearchLocationsAsync(
            ISearchWithFieldFilter<Model.Location.ILocation> locationFilter);

        /// <summary>
        ///     Search locations with items.
        /// </summary>
        Task<IReadOnlyList<ILocationSearchWithItemsAggregate>> SearchLocationsWithItemsAsync(
            ISearchWithFieldFilter<Model.Location.ILocation> locationFilter,
            ISearchWithFieldFilter<Model.Issue.IIssue> issueFilter,
            ISearchWithFieldFilter<Model.Process.IProcess> processFilter,
            bool includeLocationWithNoItems = true);
    }
}
