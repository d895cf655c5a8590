/*
 * Endpoint that lists photos stored on an external camera by name, then fetches one of them as a
 * media result using such a name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media.ExternalCamera.Enpoint
{
    public interface IPhotoStorageEndpointService : ICameraEndpointService
    {
        Task<IEnumerable<string>> ListPhotoNamesAsync();

        Task<IMediaResult> GetPhotoAsync(string name);
    }
}
