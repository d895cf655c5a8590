using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface declares feature preview feature flags used in the app.
    /// </summary>
    public interface IFeaturePreviewFlagProvider
    {
        /// <summary>
        /// Checks if a given feature preview is enabled.
        /// </summary>
        /// <param name="featureName">Feature name</param>
        /// <returns><see cref="bool" /> value that indicates whether the given feature preview is enabled or not.</returns>
        Task<bool> IsFeaturePreviewEnabledAsync(string featureName);

        /// <summary>
        /// Gets the names of all enabled feature previews.
        /// </summary>
        /// <returns>Feature preview names</returns>
        Task<IEnumerable<string>> GetEnabledFeaturePreviewNamesAsync();
    }
}
