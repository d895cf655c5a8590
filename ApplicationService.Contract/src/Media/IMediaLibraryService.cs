/*
 * Contract that picks media items according to a configuration and returns them as named,
 * disposable results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media
{
    public interface IMediaLibraryService
    {
        Task<IEnumerable<IPickingMediaResult>> PickMediaAsync(MediaPickingConfiguration configuration);
    }
}
