using System.IO;
using System.Threading.Tasks;
using Business.Contract.Model.Resource;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface declares methods for accessing resource place holder data.
    /// </summary>
    public interface IResourcePlaceHolderProvider
    {
        /// <summary>
        /// Gets resource place holder image based on the passed resource.
        /// </summary>
        /// <param name="resource">Resource</param>
        /// <returns><see cref="Task" /> that represents resource place holder image.</returns>
        Task<Stream> GetResourcePlaceholderAsync(IResource resource);
    }
}
