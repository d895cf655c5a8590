using System.Threading.Tasks;
using Data.RealmDatabase;
using Realms;

namespace Business.Implementation.Synchronization.Context
{
    /// <summary>
    /// Sync context with Realm access; Realm instances are thread-bound, so work goes through
    /// ExecuteInRealmThreadAsync.
    /// </summary>
    internal interface IRealmSynchronizationContext : ISynchronizationContext
    {
        UnsyncedRealmEntities UnsyncedRealmEntities { get; set; }

        /// <summary>
        /// Read-only by default; pass false to open a write transaction.
        /// </summary>
        Task ExecuteInRealmThreadAsync(System.Action<Realm> block, bool readOnly = true);
    }
}
