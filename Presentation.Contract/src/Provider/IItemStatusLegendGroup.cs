using System.Collections.Generic;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface provides methods to support item status legend group.
    /// </summary>
    public interface IItemStatusLegendGroup
    {
        /// <summary>
        /// Gets the item template id.
        /// </summary>
        string TemplateId { get; }

        /// <summary>
        /// Gets the item template title.
        /// </summary>
        string TemplateTitle { get; }

        /// <summary>
        /// Gets the legend items for the group.
        /// </summary>
        IEnumerable<IStatusItem> Items { get; }
    }
}
