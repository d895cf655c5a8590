using System;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// Enumerate Item template group image types
    /// </summary>
    public enum LegendType
    {
        /// <summary>
        /// Type of image for item template group
        /// </summary>
        ItemTemplateGroup,

        /// <summary>
        /// Type of image for issue
        /// </summary>
        ItemPin,

        /// <summary>
        /// Type of image for note
        /// </summary>
        ItemNote,

        /// <summary>
        /// Type of image for location
        /// </summary>
        Location,

        /// <summary>
        /// Type of image for drilldown
        /// </summary>
        Drilldown
    }

    /// <summary>
    /// This interface provides methods to support legend image
    /// </summary>
    public interface ILegendImage
    {
        /// <summary>
        /// Gets the item type group.
        /// </summary>
        LegendType Type { get; }

        /// <summary>
        /// Gets the item template image provider.
        /// </summary>
        Func<System.IO.Stream> ImageStream { get; }
    }
}
