/*
 * Reports the application version as a single-valued "AppVersion" metadata entry. The version is
 * read synchronously from the application service and returned in a completed task.
 */
using System.Threading.Tasks;
using ApplicationService.Contract.Application;
using Common.Extension;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
    using MetaData = global::Presentation.Contract.Provider.MetaData;

    internal class AppVersionMetaDataCollector : IMetaDataCollector
    {
        private readonly IApplicationService _applicationService;

        public AppVersionMetaDataCollector(IApplicationService applicationService)
        {
            applicationService.AssertNotNull(nameof(applicationService));
            _applicationService = applicationService;
        }

        public Task<MetaData> CollectMetaDataAsync()
        {
            string appVersion = _applicationService.ApplicationVersion;

            // Uses the single-string MetaData constructor. The version text is passed through as
            // the service returns it, with no fallback for null.
            return Task.FromResult(new MetaData("AppVersion", appVersion));
        }
    }
}
