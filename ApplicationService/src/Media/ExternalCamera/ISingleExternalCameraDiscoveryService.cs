/*
 * Contract for discovering a single external camera asynchronously.
 */
using ApplicationService.Contract.Media.ExternalCamera;
using System.Threading.Tasks;

namespace ApplicationService.Media.ExternalCamera
{
	public interface ISingleExternalCameraDiscoveryService
	{
		Task<IExternalCamera> DiscoverAsync();
	}
}
