/*
 * Reports the application build code as a single-valued "AppBuildCode" metadata entry. The code is
 * read synchronously from the application service and returned in a completed task.
 */
using System.Threading.Tasks;
using ApplicationService.Contract.Application;
using Common.Extension;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
    using MetaData = global::Presentation.Contract.Provider.MetaData;

    internal class AppBuildCodeMetaDataCollector : IMetaDataCollector
    {
        private readonly IApplicationService _applicationService;

        public AppBuildCodeMetaDataCollector(IApplicationService applicationService)
        {
            applicationService.AssertNotNull(nameof(applicationService));
            _applicationService = applicationService;
        }

        public Task<MetaData> CollectMetaDataAsync()
        {
            string appBuildCode = _applicationService.ApplicationBuildCode;

            // Uses the MetaData constructor that takes one string value rather than an attribute
            // dictionary, and passes the build code through unchanged.
            return Task.FromResult(new MetaData("AppBuildCode", appBuildCode));
        }
    }
}
