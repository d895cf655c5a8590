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
    /// Writes are saved to realm as they are made, but outside the context of a transaction. Nothing is rolled back,
    /// so even sync failures will have some changes committed without rollback.
    /// </summary>
    internal sealed class NonTransactionalRealmSynchronizationContext : BaseSynchronizationContext, IRealmSynchronizationContext
    {
        /// <summary>
        /// Its commit step does nothing, because every write is already committed as it is made.
        /// </summary>
        private readonly SynchronizationHandle _synchronizationHandle;

        public NonTransactionalRealmSynchronizationContext(IProjectContextProvider projectContextProvider, IUser user,
            IProject project) : base(projectContextProvider, user, project)
        {
            // Service is restartable, so no state preparation needed. But do need to delete the project on any failure
            // if the project is new, to avoid a bad project being left behind. The state of this project cleanup is
            // unknowable, so this is also only a best effort.
            _synchronizationHandle = new SynchronizationHandle(
                project,
                () => Task.CompletedTask,
                () => GetProjectContext().DeleteProjectAsync(),
                10000);
        }

        /// <summary>The entities that need to be uploaded to the server.</summary>
        public UnsyncedRealmEntities UnsyncedRealmEntities { get; set; }

        /// <summary>
        /// Created once in the constructor, so every caller sees the same handle.
        /// </summary>
        public override SynchronizationHandle SynchronizationHandle => _synchronizationHandle;

        /// <summary>
        /// A read-only call must not write. Realm only allows changes inside Write, so writes made
        /// in a read-only block throw.
        /// </summary>
        public Task ExecuteInRealmThreadAsync(Action<Realm> block, bool readOnly)
        {
            return GetProjectContext().ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Reads run directly; writes are wrapped in their own transaction.
                if (readOnly)
                    block(realm);
                else
                    realm.Write(() => block(realm));
            });
        }
    }
}
