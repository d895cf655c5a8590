/*
 * Contract that produces thumbnail streams from either a file path or an open stream, with an
 * optional size.
 */
using Common.Contract;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;

namespace ApplicationService.Contract.File
{
    public interface IFileThumbnailService
    {
        Task<Stream> GenerateThumbnailAsync(string filePath, Size? size = null, FileFormatType? fileFormatType = null);

        /// <summary>
        /// The path overload takes the format as optional, while this stream overload requires it.
        /// </summary>
        Task<Stream> GenerateThumbnailAsync(Stream fileStream, FileFormatType fileFormatType, Size? size = null);
    }
}
