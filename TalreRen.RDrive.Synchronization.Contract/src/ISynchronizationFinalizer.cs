/*
 * Asynchronous hook that is given the project and its synchronization session.
 */
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract
{
    public interface ISynchronizationFinalizer
    {
        Task FinalizeAsync(IProject project, ISynchronizationSession synchronizationSession);
    }
}
