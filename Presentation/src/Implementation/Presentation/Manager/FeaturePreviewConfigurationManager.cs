/*
 * Stores per-feature preview settings, an on/off choice and a free-form meta string, as one JSON
 * list under a single storage key. Features are reported only when the flag provider marks them as
 * enabled for preview. Every read or write loads the whole list into a dictionary keyed by feature
 * name. A write changes one entry and saves the whole list back under the same key. Stored JSON
 * that cannot be read is treated as empty, so the next write replaces it. An enabled feature with
 * no stored entry is reported as disabled with no meta.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Contract.Storage;
using Common.Extension;
using Newtonsoft.Json;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Manager
{
    public class FeaturePreviewConfigurationManager : IFeaturePreviewConfigurationManager
    {
        /// <summary>
        /// One key holds the settings of every feature, so removing it clears them all at once.
        /// </summary>
        private const string _featurePreviewConfigurationStorageKey = "FeaturePreviewConfigurationStorageKey";
        
        private readonly IStorageService<string, string> _storageService;
        private readonly IFeaturePreviewFlagProvider _featurePreviewFlagProvider;

        public FeaturePreviewConfigurationManager(
            IStorageService<string, string> storageService,
            IFeaturePreviewFlagProvider featurePreviewFlagProvider)
        {
            storageService.AssertNotNull(nameof(storageService));
            featurePreviewFlagProvider.AssertNotNull(nameof(featurePreviewFlagProvider));

            _storageService = storageService;
            _featurePreviewFlagProvider = featurePreviewFlagProvider;
        }

        public async Task<IFeaturePreviewConfiguration> GetFeaturePreviewConfigurationAsync(string featureName)
        {
            // Gives null when the feature's preview flag is off, because the list is then empty;
            // an enabled feature with no stored settings gives a disabled entry instead.
            return (await GetFeaturePreviewConfigurationsAsync(featureName)).FirstOrDefault();
        }

        /// <summary>
        /// Output follows the order of featureNames and leaves out features whose preview flag is
        /// off; for names A, B, C with B's flag off and only A stored, the result is A's stored
        /// entry followed by a disabled entry for C. A repeated name gives a repeated entry.
        /// </summary>
        public async Task<IEnumerable<IFeaturePreviewConfiguration>> GetFeaturePreviewConfigurationsAsync(
            params string[] featureNames)
        {
            // Storage is read once for all names, while the flag provider is asked once per name.
            var allConfigurations = await LoadConfigurationsAsync();
            var configurations = new List<IFeaturePreviewConfiguration>();
            foreach (var featureName in featureNames)
            {
                if (await _featurePreviewFlagProvider.IsFeaturePreviewEnabledAsync(featureName))
                {
                    if (allConfigurations.TryGetValue(featureName, out var featureConfiguration))
                    {
                        configurations.Add(featureConfiguration);
                    }
                    else
                    {
                        configurations.Add(new DisabledFeatureConfiguration(featureName));
                    }
                }
            }
            return configurations;
        }

        public async Task SetFeaturePreviewConfigurationAsync(string featureName, bool isEnabled)
        {
            // Throws for a feature that is not enabled for preview, so no entry is ever written
            // for it through this overload.
            if (!await _featurePreviewFlagProvider.IsFeaturePreviewEnabledAsync(featureName))
            {
                throw new System.Exception($"Feature {featureName} is disabled and cannot be configured");
            }
            
            var allConfigurations = await LoadConfigurationsAsync();
            // A missing entry is created and added to the dictionary, so the save below persists
            // it; entries already stored for other features are written back unchanged.
            if (!allConfigurations.TryGetValue(featureName, out var featureConfiguration))
            {
                featureConfiguration = new FeaturePreviewConfigurationJsonMapper
                {
                    FeatureName = featureName
                };
                allConfigurations.Add(featureName, featureConfiguration);
            }

            featureConfiguration.IsEnabled = isEnabled;
            await SaveConfigurationsAsync(allConfigurations);
        }
        
        /// <summary>
        /// Changes only Meta and does not consult the preview flag provider. An entry created here
        /// starts with IsEnabled false.
        /// </summary>
        public async Task SetFeaturePreviewConfigurationAsync(IFeaturePreviewConfiguration featureConfiguration, string meta)
        {
            var featureName = featureConfiguration.FeatureName;

            var allConfigurations = await LoadConfigurationsAsync();
            if (!allConfigurations.TryGetValue(featureName, out var featureConfigurationJson))
            {
                featureConfigurationJson = new FeaturePreviewConfigurationJsonMapper
                {
                    FeatureName = featureName
                };
                allConfigurations.Add(featureName, featureConfigurationJson);
            }

            featureConfigurationJson.Meta = meta;
            await SaveConfigurationsAsync(allConfigurations);
        }

        public async Task ResetFeaturePreviewConfigurationsAsync()
        {
            // After removal, the next load finds no key and returns an empty dictionary, so every
            // enabled feature reads as disabled.
            if (await _storageService.ContainsAsync(_featurePreviewConfigurationStorageKey))
            {
                await _storageService.RemoveAsync(_featurePreviewConfigurationStorageKey);
            }
        }


        private async Task<IDictionary<string, FeaturePreviewConfigurationJsonMapper>>
            LoadConfigurationsAsync()
        {
            // With no stored value, the method falls through to the empty dictionary.
            if (await _storageService.ContainsAsync(_featurePreviewConfigurationStorageKey))
            {
                var json = await _storageService.RestoreAsync(_featurePreviewConfigurationStorageKey);
                try
                {
                    // DistinctBy drops repeated feature names first, because ToDictionary throws
                    // on a duplicate key. A stored "null" or an entry without a name also throws,
                    // and the catch turns that into an empty result.
                    return JsonConvert.DeserializeObject<IList<FeaturePreviewConfigurationJsonMapper>>(json)
                        .DistinctBy(m => m.FeatureName)
                        .ToDictionary(m => m.FeatureName, m => m);
                }
                catch
                {
                    // fall through, will reset the config
                }
            }
            // Also reached after a parse failure; the unreadable value stays stored until the next
            // save overwrites it.
            return new Dictionary<string, FeaturePreviewConfigurationJsonMapper>();
        }

        private async Task SaveConfigurationsAsync(IDictionary<string, FeaturePreviewConfigurationJsonMapper> configurations)
        {
            // Only the values are saved; on load the dictionary key is rebuilt from each entry's
            // FeatureName.
            var configurationList = configurations.Select(kvp => kvp.Value).ToList();

            var json = JsonConvert.SerializeObject(configurationList);
            if (await _storageService.ContainsAsync(_featurePreviewConfigurationStorageKey))
            {
                await _storageService.RemoveAsync(_featurePreviewConfigurationStorageKey);
            }
            await _storageService.SaveAsync(_featurePreviewConfigurationStorageKey, json);
        }


        /// <summary>
        /// Returned for features that are enabled for preview but have no stored settings: it
        /// always reports disabled with null meta.
        /// </summary>
        private class DisabledFeatureConfiguration : IFeaturePreviewConfiguration
        {
            public DisabledFeatureConfiguration(string featureName)
            {
                FeatureName = featureName;
            }
            
            public string FeatureName { get; }
            public bool IsEnabled => false;
            public string Meta => null;
        }

        /// <summary>
        /// The JSON shape of one stored entry, with camelCase property names. Its setters let the
        /// two Set methods change a loaded entry before the whole list is saved.
        /// </summary>
        private class FeaturePreviewConfigurationJsonMapper : IFeaturePreviewConfiguration
        {
            [JsonProperty("featureName")]
            public string FeatureName { get; set; }
            
            [JsonProperty("isEnabled")]
            public bool IsEnabled { get; set; }
            
            [JsonProperty("meta")]
            public string Meta { get; set; }
        }
    }
}
