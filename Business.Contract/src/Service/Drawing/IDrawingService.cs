using Business.Contract.Model.Drawing;
using Business.Contract.Model.Project;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Drawing
{
    /// <summary>
    ///     Service providing drawings.
    /// </summary>
    public interface IDrawingService
    {
        /// <summary>
        ///     Asynchronously retrieves all the accessible <see cref="IDrawingSet" />.
        /// </summary>
        Task<IEnumerable<IDrawingSet>> GetAllDrawingSetsAsync();

        /// <summary>
        ///     Asynchronously retrieves all the accessible <see cref="IDrawing" />.
        /// </summary>
        Task<IEnumerable<IDrawingAggregate>> GetAllDrawingsAsync();

        /// <summary>
        ///     Asynchronously retrieves all the tags within the <see cref="IDrawing" />.
        /// </summary>
        Task<IEnumerable<string>> GetAllDrawingTagsAsync();

        /// <summary>
        ///     Asynchronously retrieves a drawing by <see cref="IProject" />.
        /// </summary>
        Task<IDrawing> GetMainDrawingAsync(IProject project);

        /// <summary>
        ///     Asynchronously retrieves <see cref="IDrawingAggregate" /> by identifier.
        /// </summary>
        Task<IDrawingAggregate> GetDrawingFromIdAsync(string drawingId);

        /// <summary>
        ///     Observe <see cref="IDrawingLocationAggregate" /> for the specified <see cref="IDrawing" />.
        /// </summary>
        IObservable<IEnumerable<IDrawingLocationAggregate>> ObserveLocations(IDrawing drawing, TimeSpan? throttling = null);

        /// <summary>
        ///     Observe <see cref="IDrawingIssueAggregate" /> for the specified <see cref="IDrawing" />.
        /// </summary>
        IObservable<IEnumerable<IDrawingIssueAggregate>> ObserveIssues(IDrawing drawing, TimeSpan? throttling = null);

        /// <summary>
        ///     Observe <see cref="IDrawingProcessAggregate" /> for the specified <see cref="IDrawing" />.
        /// </summary>
        IObservable<IEnumerable<IDrawingProcessAggregate>> ObserveProcesses(IDrawing drawing, TimeSpan? throttling = null);

        /// <summary>
        ///     Observe <see cref="IDrawingDrillDownAggregate" /> for the specified <see cref="IDrawing" />.
        /// </summary>
        IObservable<IEnumerable<IDrawingDrillDownAggregate>> ObserveDrillDowns(IDrawing drawing, TimeSpan? throttling = null);
    }
}
