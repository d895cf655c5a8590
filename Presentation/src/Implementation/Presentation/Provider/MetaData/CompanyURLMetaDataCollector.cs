/*
 * Reports the configured server base URL as a single-valued "ServerBaseUrl" metadata entry in a
 * completed task.
 */
using System.Threading.Tasks;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
    using MetaData = global::Presentation.Contract.Provider.MetaData;

    internal class CompanyURLMetaDataCollector : IMetaDataCollector
    {
        private readonly IConfigurationManager _configurationManager;

        public CompanyURLMetaDataCollector(IConfigurationManager configurationManager)
        {
            configurationManager.AssertNotNull(nameof(configurationManager));
            _configurationManager = configurationManager;
        }

        public Task<MetaData> CollectMetaDataAsync()
        {
            string serverBaseUrl = _configurationManager.ServerBaseURL;
            // A missing URL is recorded as the text "None", so the entry never carries a null
            // value.
            serverBaseUrl = serverBaseUrl ?? "None";

            return Task.FromResult(new MetaData("ServerBaseUrl", serverBaseUrl));
        }
    }
}
