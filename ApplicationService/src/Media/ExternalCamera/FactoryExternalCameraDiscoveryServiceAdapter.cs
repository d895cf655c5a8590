/*
 * Adapts a factory delegate to the discovery interface, so the concrete discovery service is built
 * only when discovery is requested.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Contract.Media.ExternalCamera;
using Common.Extension;

namespace ApplicationService.Media.ExternalCamera
{
    using System;

    public class FactoryExternalCameraDiscoveryServiceAdapter : IExternalCameraDiscoveryService
    {
        private readonly Func<IExternalCameraDiscoveryService> _discoveryServiceFactory;

        public FactoryExternalCameraDiscoveryServiceAdapter(Func<IExternalCameraDiscoveryService> discoveryServiceFactory)
        {
            discoveryServiceFactory.AssertNotNull(nameof(discoveryServiceFactory));
            _discoveryServiceFactory = discoveryServiceFactory;
        }

        public Task<IEnumerable<IExternalCamera>> DiscoverAsync()
        {
            // Calls the factory on every DiscoverAsync, so each discovery runs on a freshly
            // created service instance.
            return _discoveryServiceFactory().DiscoverAsync();
        }
    }
}
