/*
 * Endpoint that triggers a capture, optionally reporting progress as a double, and returns a
 * disposable asynchronous media result.
 */
using System;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media.ExternalCamera.Enpoint
{
    public interface IPhotoTakingEndpointService : ICameraEndpointService
    {
        Task<IAsyncMediaResult> TakePictureAsync(IProgress<double> captureProgress = null);
    }
}
