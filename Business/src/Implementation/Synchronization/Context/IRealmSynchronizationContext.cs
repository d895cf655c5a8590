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
        /// Writes by default, as every caller does (the pulled data, the push result, the
        /// resource states); pass true only to read.
        /// </summary>
        Task ExecuteInRealmThreadAsync(System.Action<Realm> block, bool readOnly = false);
    }
}
