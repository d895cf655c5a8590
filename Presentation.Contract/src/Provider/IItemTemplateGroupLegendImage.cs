using System.Collections.Generic;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface provides methods to support item template group legend image
    /// </summary>
    public interface IItemTemplateGroupLegendImage : ILegendImage
    {
        /// <summary>
        /// Gets the item template group id.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets the item template group legend title.
        /// </summary>
        string TemplateTitle { get; }

        /// <summary>
        /// Gets the item status legend image.
        /// </summary>
        IEnumerable<IItemStatusLegendImage> StatusLegendImages { get; }
    }
}
