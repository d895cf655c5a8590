using ApplicationService.Contract.Media.ExternalCamera;
using ApplicationService.Contract.Media.ExternalCamera.Enpoint;
using System;
using System.Threading.Tasks;
using ValueTuple = System.ValueTuple<ApplicationService.Contract.Media.ExternalCamera.IExternalCamera, ApplicationService.Contract.Media.ExternalCamera.Enpoint.ICameraEndpointService>;

namespace Presentation.Contract.Service.Media
{
    /// <summary>
    /// Service for picking camera from camera provider and pairing it with endpoint service
    /// </summary>
    public interface IExternalCameraPickerService
    {
        /// <summary>
        /// Display a dialog with camera names for the chosen provider.
        /// </summary>
        /// <param name="cameraFilter">Optional <see cref="IExternalCamera"/> filter</param>
		/// <returns><see cref="IExternalCamera"/> object</returns>
		Task<IExternalCamera> PickCameraAsync(Func<IExternalCamera, bool> cameraFilter = null);

        /// <summary>
        /// Display a dialog with camera names for the chosen provider and endpoint pairing.
        /// </summary>
        /// <param name="cameraFilter">Optional <see cref="IExternalCamera"/> filter</param>
        /// <param name="endpointFilter">Optional <see cref="ICameraEndpointService"/> filter</param>
        /// <returns>camera and correspondant endpoint service</returns>
        Task<(IExternalCamera camera, ICameraEndpointService endpointService)> PickCameraAndEnpointAsync(Func<IExternalCamera, bool> cameraFilter = null, Func<ICameraEndpointService, bool> endpointFilter = null);
    }
}
