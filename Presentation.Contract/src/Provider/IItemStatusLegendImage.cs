using System.Collections.Generic;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface provides methods to support item status legend image.
    /// </summary>
    public interface IItemStatusLegendImage : ILegendImage
    {
        /// <summary>
        /// Gets the item template status legend groups.
        /// </summary>
        IEnumerable<IItemStatusLegendGroup> LegendGroups { get; }
    }
}
