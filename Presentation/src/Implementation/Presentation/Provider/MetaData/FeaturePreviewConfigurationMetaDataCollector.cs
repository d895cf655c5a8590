/*
 * Reports enabled feature previews as diagnostic metadata under "FeaturePreviews", mapping each
 * feature name to its configuration serialized as JSON. Names come from the flag provider, and
 * each configuration is then fetched, one after another, from the configuration manager.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Extension;
using Newtonsoft.Json;
using Presentation.Contract.Provider;
using Presentation.Contract.Manager;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
	internal class FeaturePreviewConfigurationMetaDataCollector : IMetaDataCollector
	{
        private readonly IFeaturePreviewFlagProvider _featurePreviewFlagProvider;
        private readonly IFeaturePreviewConfigurationManager _featurePreviewConfigurationManager;

        public FeaturePreviewConfigurationMetaDataCollector(
            IFeaturePreviewFlagProvider featurePreviewFlagProvider,
            IFeaturePreviewConfigurationManager featurePreviewConfigurationManager)
		{
		    featurePreviewFlagProvider.AssertNotNull(nameof(featurePreviewFlagProvider));
		    featurePreviewConfigurationManager.AssertNotNull(nameof(featurePreviewConfigurationManager));
		    
            _featurePreviewFlagProvider = featurePreviewFlagProvider;
		    _featurePreviewConfigurationManager = featurePreviewConfigurationManager;
		}

        public async Task<Contract.Provider.MetaData> CollectMetaDataAsync()
        {
            var featurePreviewNames = await _featurePreviewFlagProvider.GetEnabledFeaturePreviewNamesAsync();

            var attr = new Dictionary<string, string>();

            foreach (var featurePreviewName in featurePreviewNames)
            {
                var featurePreview = await _featurePreviewConfigurationManager
                    .GetFeaturePreviewConfigurationAsync(featurePreviewName);

                // The configuration's own IsEnabled flag is checked again, so a name the flag
                // provider lists is still dropped when its configuration is disabled.
                if (featurePreview.IsEnabled)
                {
                    // Dictionary.Add throws ArgumentException if two configurations share a
                    // FeatureName. With no enabled previews the dictionary stays empty instead of
                    // becoming "None".
                    attr.Add(featurePreview.FeatureName, JsonConvert.SerializeObject(featurePreview));
                }
            }

            return new Contract.Provider.MetaData("FeaturePreviews", attr);
        }
    }
}
