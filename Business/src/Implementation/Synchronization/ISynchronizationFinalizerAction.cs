/*
 * Declares an asynchronous step that runs against a Realm synchronization context and returns no
 * value beyond task completion.
 */
using System.Threading.Tasks;
using Business.Implementation.Synchronization.Context;

namespace Business.Implementation.Synchronization
{
    internal interface ISynchronizationFinalizerAction
    {
        Task ExecuteAsync(IRealmSynchronizationContext realmSynchronizationContext);
    }
}
