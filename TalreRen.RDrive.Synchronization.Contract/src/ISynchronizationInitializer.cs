/*
 * Asynchronous hook that receives the project being synchronized.
 */
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract
{
    public interface ISynchronizationInitializer
    {
        Task InitializeAsync(IProject project);
    }
}
