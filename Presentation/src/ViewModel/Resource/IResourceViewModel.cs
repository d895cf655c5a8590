using System;
using System.IO;
using System.Threading.Tasks;
using Common.Contract;

namespace Presentation.ViewModel.Resource
{
    /// <summary>
    /// The view model that represent a resource
    /// </summary>
    public interface IResourceViewModel : IDisposable
    {
        /// <summary>
        /// Whether the resource is downloaded
        /// </summary>
        bool IsDownloaded { get; }

        /// <summary>
        /// The resource file format
        /// </summary>
        FileFormatType FileFormatType { get; }

        /// <summary>
        /// A delegate that returns the resource Stream
        /// </summary>
        Func<Task<Stream>> AsyncResourceLoader { get; }

        /// <summary>
        /// Load the resource asynchronously
        /// </summary>
        /// <returns>The loaded stream</returns>
        Task<Stream> LoadResourceAsync();
    }
}
