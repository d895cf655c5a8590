/*
 * Writes an archive of one project into a stream the caller supplies and owns.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Service.Project.Synchronization.SynchronizationStepProgressReport;
using Business.Contract.Model.Project;

namespace Business.Contract.Service.Project
{
    public interface IProjectArchiveService
    {
        /// <summary>
        /// The resource selection defaults to NotSynchronized, and Full is the other choice. The
        /// nullable cancellation token is null when omitted.
        /// </summary>
        Task ArchiveProject(IProject project, Stream outputStream, ResourceArchiveType resourceArchiveType = ResourceArchiveType.NotSynchronized, CancellationToken? cancellationToken = null);
    }
}
