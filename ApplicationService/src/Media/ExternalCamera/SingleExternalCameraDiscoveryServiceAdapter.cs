/*
 * Adapts a discovery service that finds one camera to the interface expecting a sequence of
 * cameras.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Contract.Media.ExternalCamera;
using Common.Extension;

namespace ApplicationService.Media.ExternalCamera
{
    public class SingleExternalCameraDiscoveryServiceAdapter : IExternalCameraDiscoveryService
    {
        private readonly ISingleExternalCameraDiscoveryService _singleExternalCameraDiscoveryService;

        public SingleExternalCameraDiscoveryServiceAdapter(ISingleExternalCameraDiscoveryService singleExternalCameraDiscoveryService)
        {
            singleExternalCameraDiscoveryService.AssertNotNull(nameof(singleExternalCameraDiscoveryService));
            _singleExternalCameraDiscoveryService = singleExternalCameraDiscoveryService;
        }

        public async Task<IEnumerable<IExternalCamera>> DiscoverAsync()
        {
            // Always yields exactly one element; a null camera becomes a one-element array
            // containing null.
            return new[] { await _singleExternalCameraDiscoveryService.DiscoverAsync() };
        }
    }
}
