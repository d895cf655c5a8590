/*
 * Handles the client side of the session lifecycle: it exposes a prior unsuccessful session if one
 * exists, is notified when a session is created and completed, and supplies client metadata.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract
{

    public interface ISynchronizationSessionManager
    {
        bool TryGetLastUnsucessfulSession(out ISynchronizationSession session);
        void OnSynchronizationSessionCreated(ISynchronizationSession session);
        void OnSynchronizationSessionComplete(ISynchronizationSession session);

        Task<IDictionary<string, object>> CollectClientMetaDataAsync();
    }
}
