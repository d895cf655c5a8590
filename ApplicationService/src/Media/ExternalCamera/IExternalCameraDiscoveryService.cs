/*
 * Contract for finding external cameras, returning all that are found in one asynchronous result.
 */
using ApplicationService.Contract.Media.ExternalCamera;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApplicationService.Media.ExternalCamera
{
	public interface IExternalCameraDiscoveryService
	{
		Task<IEnumerable<IExternalCamera>> DiscoverAsync();
	}
}
