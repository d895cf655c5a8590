/*
 * Endpoint that lists stored videos by name, then fetches one of them as a media result using a
 * listed name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media.ExternalCamera.Enpoint
{
    public interface IVideoStorageService : ICameraEndpointService
    {
        Task<IEnumerable<string>> ListVideoNamesAsync();

        Task<IMediaResult> GetVideoAsync(string name);
    }
}
