/*
 * Reads and writes feature preview configurations keyed by feature name, each with an enabled flag
 * and a meta string. They can be fetched one at a time or in batches, set by name or with new
 * meta, and all of them can be reset.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.Contract.Manager
{
    public interface IFeaturePreviewConfiguration
    {
        string FeatureName { get; }
        bool IsEnabled { get; }
        string Meta { get; }
    }

    public interface IFeaturePreviewConfigurationManager
    {
        Task<IFeaturePreviewConfiguration> GetFeaturePreviewConfigurationAsync(string featureName);

        Task<IEnumerable<IFeaturePreviewConfiguration>> GetFeaturePreviewConfigurationsAsync(params string[] featureNames);

        Task SetFeaturePreviewConfigurationAsync(string featureName, bool isEnabled);
        Task SetFeaturePreviewConfigurationAsync(IFeaturePreviewConfiguration featureConfiguration, string meta);

        Task ResetFeaturePreviewConfigurationsAsync();
    }
}
