/*
 * A picked file, exposing its path and an asynchronous way to open it for reading.
 */
using ApplicationService.Contract.Media;
using Common.Contract;
using System.IO;
using System.Threading.Tasks;

namespace ApplicationService.Contract.File
{
    public interface IFileResult
    {
        string Path { get; }

        Task<Stream> OpenReadAsync();
    }
}
