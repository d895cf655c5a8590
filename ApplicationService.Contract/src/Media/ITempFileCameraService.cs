/*
 * Counterpart of the camera contract with the same three operations and configurations, but
 * returning temp-file results.
 */
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media
{
    public interface ITempFileCameraService
    {
        Task<ITempFilePhotoCameraResult> TakePictureAsync(PhotoCaptureConfiguration configuration);

        Task<ITempFileVideoCameraResult> CaptureVideoAsync(VideoCaptureConfiguration configuration);

        Task<ITempFileCameraResult> CaptureMediaAsync(PhotoCaptureConfiguration photoConfiguration, VideoCaptureConfiguration videoConfiguration);
    }
}
