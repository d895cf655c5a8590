/*
 * Contract to take a photo, record a video, or run one capture given both a photo and a video
 * configuration, each returning a typed camera result.
 */
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media
{
    public interface ICameraService
    {
        Task<IPhotoCameraResult> TakePictureAsync(PhotoCaptureConfiguration configuration);

        Task<IVideoCameraResult> CaptureVideoAsync(VideoCaptureConfiguration configuration);

        Task<ICameraResult> CaptureMediaAsync(PhotoCaptureConfiguration photoConfiguration, VideoCaptureConfiguration videoConfiguration);
    }
}
