/*
 * Writes a project's components into a caller-supplied SharpZipLib zip output stream,
 * asynchronously, using the project context passed in. The cancellation token is optional.
 */
using System.Threading;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Service.Project;
using ICSharpCode.SharpZipLib.Zip;

namespace Business.Service.Project
{
    internal interface IProjectComponentArchiver
    {
        /// <summary>
        /// The archive type defaults to the unsynchronized resources only.
        /// </summary>
        Task ArchiveProjectComponentsAsync(
            IProjectContext projectContext,
            ZipOutputStream zipOutputStream,
            ResourceArchiveType resourceArchiveType = ResourceArchiveType.NotSynchronized,
            CancellationToken? cancellationToken = default
        );
    }
}
