/*
 * Reports the app store name and the distribution channel as two attributes of an "AppStore"
 * metadata entry. Both values are read once up front, and Convert turns the channel enum into
 * text. The entry is returned in a completed task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Contract.Application;
using Common.Extension;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
    using MetaData = global::Presentation.Contract.Provider.MetaData;

    internal class AppStoreMetaDataCollector : IMetaDataCollector
    {
        private readonly IAppStoreService _appStoreService;

        public AppStoreMetaDataCollector(IAppStoreService appStoreService)
        {
            appStoreService.AssertNotNull(nameof(appStoreService));
            _appStoreService = appStoreService;
        }

        public Task<MetaData> CollectMetaDataAsync()
        {
            DistributionChannel distributionChannel = _appStoreService.DistributionChannel;
            // The name is stored as given, so a null name becomes a null attribute value.
            string appStoreName = _appStoreService.AppStoreName;

            Dictionary<string, string> attribute = new Dictionary<string, string>
            {
                { "AppStoreName", appStoreName },
                { "DistributionChannel", Convert(distributionChannel) },
            };

            return Task.FromResult(new MetaData("AppStore", attribute));
        }

        /// <summary>
        /// Only Production and Beta have their own names. Any other channel value is reported as
        /// "Unknown" rather than as the enum's own ToString text.
        /// </summary>
        private static string Convert(DistributionChannel distributionChannel)
        {
            switch (distributionChannel)
            {
                case DistributionChannel.Production:
                    return "Production";

                case DistributionChannel.Beta:
                    return "Beta";

                default:
                    return "Unknown";
            }
        }
    }
}
