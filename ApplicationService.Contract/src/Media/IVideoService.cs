/*
 * Contract to check whether a video stream can be converted between two file formats, and to run
 * that conversion asynchronously.
 */
using Common.Contract;
using System.IO;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media
{
    public interface IVideoService
    {
        /// <summary>
        /// Call this first to find out whether a given input and output pair is supported.
        /// </summary>
        bool CanEncodeTo(Stream videoStream, FileFormatType inputVideoFileFormatType, FileFormatType outputVideoFileFormatType);

        Task<Stream> EncodeToAsync(Stream videoStream, FileFormatType inputVideoFileFormatType, FileFormatType outputVideoFileFormatType);
    }
}
