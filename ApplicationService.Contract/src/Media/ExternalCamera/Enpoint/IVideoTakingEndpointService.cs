/*
 * Endpoint that records a video on the external camera and returns it as a media result.
 */
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media.ExternalCamera.Enpoint
{
    public interface IVideoTakingEndpointService : ICameraEndpointService
    {
        Task<IMediaResult> RecordVideoAsync();
    }
}
