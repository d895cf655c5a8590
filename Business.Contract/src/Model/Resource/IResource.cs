using Common.Contract;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Business.Contract.Model.Resource
{
    /// <summary>
    /// A file that can be downloaded and cached on the device.
    /// </summary>
    public interface IResource : IEntity
    {
        /// <summary>
        /// Gets the size of the file (in bytes) if it has already been downloaded. Otherwise, returns null.
        /// </summary>
        ulong? FileSize { get; }

        /// <summary>
        /// Gets the type of the file if it has already been downloaded. Otherwise, returns <see cref="FileFormatType.Unknown"/>.
        /// </summary>
        FileFormatType FileFormatType { get; }

        /// <summary>
        /// Checks whether the file has been downloaded.
        /// </summary>
        /// <returns>Whether the file has been downloaded</returns>
        bool IsDownloaded();

        /// <summary>
        /// Loads the file. If the file has already been downloaded, uses the locally cached file. Otherwise, attempts to fetch
        /// the file from the server.
        /// </summary>
        /// <returns>A stream representation of the file</returns>
        Task<Stream> LoadResourceAsync();
    }
}
