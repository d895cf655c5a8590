/*
 * Single entry point that runs a synchronization with the collaborators bundled in the
 * configuration, and can be cancelled through the token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract
{

    public interface IDataSynchronizationService
    {
        Task SynchronizeDataAsync(ISynchronizationConfiguration synchronizationConfiguration, CancellationToken cancellationToken);
    }
}
