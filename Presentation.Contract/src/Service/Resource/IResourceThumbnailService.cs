using Business.Contract.Model.Resource;
using System.IO;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Resource
{
    /// <summary>
    /// This interface declares methods for accessing resource thumbnails.
    /// </summary>
    public interface IResourceThumbnailService
    {
        /// <summary>
        /// Checks whether it's possible to retrieve existing thumbnail for a given resource.
        /// </summary>
        /// <param name="resource">Resource for which the check is performed</param>
        /// <returns><see langword="true" /> if a thumbnail can be retrieved, otherwise <see langword="false" />.</returns>
        bool CanGenerateThumbnail(IResource resource);

        /// <summary>
        /// Attempts to retrieve existing thumbnail for a given resource.
        /// </summary>
        /// <param name="resource">Resource for which retrieval of an existing thumbnail is attempted</param>
        /// <param name="stream">Out parameter for thumbnail stream</param>
        /// <param name="options">Options for retrieving the thumbnail.</param>
        /// <returns><see langword="true" /> if a thumbnail for a given resource is provided as output parameter, otherwise <see langword="false" />.</returns>
        bool TryGetExistingThumbnail(IResource resource, out Stream stream, ThumbnailOptions? options = null);

        /// <summary>
        /// Generates asynchronously a thumbnal for a given resource stream with the supplied options.
        /// </summary>
        /// <param name="resource">Resource for which the thumbnail is genreated</param>
        /// <param name="resourceStream">Resource stream for which the thumbnail is genreated</param>
        /// <param name="options">Optional thumbnail options</param>
        /// <returns>A <see cref="Task" /> instance representing created thumbnail <see cref="Stream" />.</returns>
        Task<Stream> GenerateThumbnailAsync(IResource resource, Stream resourceStream, ThumbnailOptions? options = null);
    }
}
