/*
 * Contract that picks files according to a configuration and returns them as a sequence of file
 * results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApplicationService.Contract.File
{
    public interface IFilePickerService
    {
        Task<IEnumerable<IFileResult>> PickFilesAsync(FilePickerConfiguration configuration);
    }
}
