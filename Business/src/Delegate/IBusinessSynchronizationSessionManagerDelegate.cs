/*
 * Gathers metadata asynchronously as string-to-object dictionaries, once for a synchronization
 * session and once for an attempt identified by a session id string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Delegate
{
    public interface IBusinessSynchronizationSessionManagerDelegate
    {
        Task<IDictionary<string, object>> CollectSynchronizationSessionMetaDataAsync();

        Task<IDictionary<string, object>> CollectSynchronizationSessionAttemptMetaDataAsync(
            string sessionId
        );
    }
}
