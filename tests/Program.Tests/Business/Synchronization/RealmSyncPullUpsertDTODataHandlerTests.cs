/*
 * Runs the pull upsert handler twice on a fresh realm file with the same user id. It expects one
 * stored user carrying the later display name, and no errors from the first run. The test context
 * runs each realm block synchronously inside a write transaction, and returns null for user,
 * project, handle and project context.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Implementation.Synchronization;
using Business.Implementation.Synchronization.Context;
using Business.Model.Converter.EnumConverter.Resource;
using Business.Service.Project.Synchronization;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.User;
using Realms;
using Xunit;
using IProject = Business.Contract.Model.Project.IProject;
using IUser = Business.Contract.Model.User.IUser;

namespace Program.Tests.Business.Synchronization
{
    public class RealmSyncPullUpsertDTODataHandlerTests
    {
        [Fact]
        public async Task A_pulled_user_is_upserted_into_the_project_realm()
        {
            var context = new Context(Realm.GetInstance(new RealmConfiguration(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".realm"))));
            var handler = new RealmSyncPullUpsertDTODataHandler(new NullLogger(), new SyncDTOResourceTypeEnumConverter());

            var errors = await handler.HandleAsync(context, new SyncPullUpsertDTO { Users = { new SyncUserDTO { Id = "u1", DisplayName = "Ann" } } });
            // Same Id as the first call, so the upsert is expected to update the existing user
            // instead of adding a second one.
            await handler.HandleAsync(context, new SyncPullUpsertDTO { Users = { new SyncUserDTO { Id = "u1", DisplayName = "Ann Lee" } } });

            Assert.Empty(errors);
            Assert.Equal("Ann Lee", context.Realm.All<RealmUser>().Single().DisplayName);
        }

        private class Context : IRealmSynchronizationContext
        {
            public Context(Realm realm) => Realm = realm;
            public Realm Realm { get; }
            public UnsyncedRealmEntities UnsyncedRealmEntities { get; set; }
            public IUser User => null;
            public IProject Project => null;
            public SynchronizationHandle SynchronizationHandle => null;
            public IProjectContext GetProjectContext() => null;
            /// <summary>
            /// readOnly is ignored: every block runs inside Realm.Write, so the handler's writes
            /// are accepted, and the returned task is already complete.
            /// </summary>
            public Task ExecuteInRealmThreadAsync(Action<Realm> block, bool readOnly = true)
            {
                Realm.Write(() => block(Realm));
                return Task.CompletedTask;
            }
        }
    }
}
