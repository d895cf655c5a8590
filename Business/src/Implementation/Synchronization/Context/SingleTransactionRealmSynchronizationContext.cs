using Business.Context.Project;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Service.Project.Synchronization;
using Realms;
using System;
using System.Threading.Tasks;

namespace Business.Implementation.Synchronization.Context
{
    /// <summary>
    /// Writes are saved to realm as one transcation and rolled back if sync failure. The sync will resume from the last
    /// record that was fetched from Web API (as opposed to that last server synced date from realm).
    /// </summary>
    internal sealed class SingleTransactionRealmSynchronizationContext : BaseSynchronizationContext, IRealmSynchronizationContext
    {
        /// <summary>
        /// Lazy, so the write transaction only begins on the first ExecuteInRealmThreadAsync. A
        /// sync that never touches the realm never opens one.
        /// </summary>
        private readonly Lazy<Transaction> _projectRealmTransaction;
        private readonly SynchronizationHandle _synchronizationHandle;

        public SingleTransactionRealmSynchronizationContext(IProjectContextProvider projectContextProvider, IUser user,
            IProject project) : base(projectContextProvider, user, project)
        {
            // BeginWrite runs on the project realm thread, and commit and rollback below are sent
            // back to that same thread, since a Realm transaction is tied to the thread that
            // opened it.
            _projectRealmTransaction = new Lazy<Transaction>(() => GetProjectContext().ProjectRealmService
                .ExecuteInRealmThread(realm => realm.BeginWrite()));

            // Commit and rollback both check IsValueCreated first, so neither one opens a
            // transaction only to close it straight away.
            _synchronizationHandle = new SynchronizationHandle(
                project,
                () => _projectRealmTransaction.IsValueCreated // If no changes were made, don't create write transaction now.
                    ? GetProjectContext().ProjectRealmService.ExecuteInRealmThreadAsync(realm => _projectRealmTransaction.Value.Commit())
                    : Task.CompletedTask,
                () => _projectRealmTransaction.IsValueCreated // If no changes were made, don't create write transaction now.
                    ? GetProjectContext().ProjectRealmService.ExecuteInRealmThreadAsync(realm => _projectRealmTransaction.Value.Rollback())
                    : Task.CompletedTask,
                10000);
        }

        /// <summary>The entities that need to be uploaded to the server.</summary>
        public UnsyncedRealmEntities UnsyncedRealmEntities { get; set; }

        /// <summary>
        /// Created once in the constructor, so every caller sees the same handle.
        /// </summary>
        public override SynchronizationHandle SynchronizationHandle => _synchronizationHandle;

        /// <summary>Returned realm is already controlled by Begin/Commit transaction; do not do MyRealm.Write() blocks.</summary>
        public Task ExecuteInRealmThreadAsync(Action<Realm> block, bool readOnly)
        {
            // Opens the shared transaction before the block runs, so the block's writes join it.
            // readOnly is ignored: reads and writes go through the same transaction.
            _ = _projectRealmTransaction.Value;
            // Writes stay uncommitted until the handle commits, and all of them are dropped
            // together on rollback.
            return GetProjectContext().ProjectRealmService.ExecuteInRealmThreadAsync(block);
        }
    }
}
