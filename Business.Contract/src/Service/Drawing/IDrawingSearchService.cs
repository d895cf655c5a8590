using Business.Contract.Service.Search;

using Model = Business.Contract.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Drawing
{
    /// <summary>
    ///     Service providing drawing search with filter.
    /// </summary>
    public interface IDrawingSearchService
    {
        /// <summary>
        ///     Search drawings.
        /// </summary>
        Task<IReadOnlyList<IDrawingSearchAggregate>> SearchDrawingsAsync(ISearchWithFieldFilter<Model.Drawing.IDrawing> drawingFilter);

        /// <summary>
        ///     Search drawings with items.
        /// </summary>
        Task<IReadOnlyList<IDrawingSearchWithItemsAggregate>> SearchDrawingsWithItemsAsync(
            ISearchWithFieldFilter<Model.Drawing.IDrawing> drawingFilter,
            ISearchWithFieldFilter<Model.Issue.IIssue> issueFilter,
            ISearchWithFieldFilter<Model.Process.IProcess> processFilter,
            bool includeDrawingWithNoItems = true);
    }
}
