using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract.Resource
{
    /// <summary>
    /// Turns a downloaded archive stream into resources for the given project and session; the
    /// token is required here.
    /// </summary>
    internal interface IResourceArchiveExtractor
    {
        /// <summary>
        /// Extracts the resources from an archive.
        /// </summary>
        /// <param name="cancellationToken">A cancell token.</param>
        /// <param name="project">The project.</param>
        /// <param name="synchronizationSession">The synchronization session.</param>
        /// <param name="archiveStream">The archive stream.</param>
        /// <returns>An enumerable of resource.</returns>
        Task<IEnumerable<IResource>> ExtractResourcesAsync(IProject project, ISynchronizationSession synchronizationSession, Stream archiveStream, CancellationToken cancellationToken);
    }
}
