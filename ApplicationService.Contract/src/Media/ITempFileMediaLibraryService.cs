/*
 * Media library picking contract that returns temp-file results for the same picking
 * configuration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media
{
    public interface ITempFileMediaLibraryService
    {
        Task<IEnumerable<ITempFilePickingMediaResult>> PickMediaAsync(MediaPickingConfiguration configuration);
    }
}
