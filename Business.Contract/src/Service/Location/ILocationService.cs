using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Business.Contract.Model.Project;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Location
{
    /// <summary>
    ///     Service enabling interaction with locations.
    /// </summary>
    public interface ILocationService
    {
        /// <summary>
        ///     Asynchronously retrieves all the accessible <see cref="ILocation" />.
        /// </summary>
        Task<IEnumerable<ILocationAggregate>> GetAllLocationsAsync();

        /// <summary>
        ///     Asynchronously retrieves all the tags within the <see cref="ILocation" />.
        /// </summary>
        Task<IEnumerable<string>> GetAllLocationTagsAsync();

        /// <summary>
        ///     Asynchronously retrieves a drawing by location identifier.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="locationId" /> is null.</exception>
        Task<IDrawing> GetDrawingFromLocationAsync(string locationId);

        /// <summary>
        ///     Asynchronously retrieves a drawing by <see cref="ILocation" />.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="location" /> is null.</exception>
        Task<IDrawing> GetDrawingFromLocationAsync(ILocation location);

        /// <summary>
        ///     Asynchronously creates a new location.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="drawing" /> is null.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="locationInfo" /> is null.</exception>
        /// <exception cref="ArgumentValidationFailedException">
        ///     If an error occurs while validating <paramref name="locationInfo" />.
        /// </exception>
        Task<ILocation> AddLocationAsync(IDrawing drawing, LocationInfo locationInfo);

        /// <summary>
        ///     Asynchronously updates an existing location.
        /// </summary>
        /// <param name="location">Current Location to update.</param>
        /// <param name="locationInfo">Location update info.</param>
        /// <returns>Updated location.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="location" /> is null.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="locationInfo" /> is null.</exception>
        Task<ILocation> UpdateLocationAsync(ILocation location, LocationUpdateInfo locationInfo);

        /// <summary>
        ///     Asynchronously removes a location.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="location" /> is null.</exception>
        Task RemoveLocationAsync(ILocation location);

        /// <summary>
        ///     Observe the <see cref="ILocationIssueAggregate" /> of a specific <see cref="ILocation" />.
        /// </summary>
        IObservable<IEnumerable<ILocationIssueAggregate>> ObserveIssues(ILocation location, TimeSpan? throttling = null);

        /// <summary>
        ///     Observe the <see cref="ILocationProcessAggregate" /> of a specific <see cref="ILocation" />.
        /// </summary>
        IObservable<IEnumerable<ILocationProcessAggregate>> ObserveProcesses(ILocation location, TimeSpan? throttling = null);
    }
}
