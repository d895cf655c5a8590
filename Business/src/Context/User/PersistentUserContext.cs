/*
 * Holds a user's context database, which the constructor opens once from the per-user
 * configuration, and copies that database file into a project export after checking that the
 * export belongs to the same user.
 */
using Business.Contract.Model.User;
using Realms;
using System;
using Common.Extension;
using Business.Contract.Service.Project;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using Business.Context.Project;
using Business.Service.Project;
using System.Threading;
using System.Threading.Tasks;
using Data.RealmDatabase.Service.Realm;

namespace Business.Context.User
{
    internal class PersistentUserContext: IUserContext, IProjectComponentArchiver
    {
        private readonly IRealmServiceProvider _realmServiceProvider;
        private readonly IUserContextRealmConfigurationProvider _userContextRealmConfigurationProvider;

        private IRealmService _userContextRealmService;

        public PersistentUserContext(
            IUser user,
            IRealmServiceProvider realmServiceProvider,
            IUserContextRealmConfigurationProvider userContextRealmConfigurationProvider)
        {
            user.AssertNotNull(nameof(user));
            realmServiceProvider.AssertNotNull(nameof(realmServiceProvider));
            userContextRealmConfigurationProvider.AssertNotNull(nameof(userContextRealmConfigurationProvider));

            User = user;
            _realmServiceProvider = realmServiceProvider;
            _userContextRealmConfigurationProvider = userContextRealmConfigurationProvider;

            // Because the database is opened here, RealmService is ready as soon as the
            // constructor returns; this class never reopens or closes it.
            OpenRealmService();
        }

        public IUser User { get; private set; }

        public IRealmService RealmService
        {
            get { return _userContextRealmService; }
        }

        public async Task ArchiveProjectComponentsAsync(   IProjectContext projectContext,
                                                    ZipOutputStream zipOutputStream,
                                                    ResourceArchiveType resourceArchiveType = ResourceArchiveType.NotSynchronized,
                                                    CancellationToken? cancellationToken = null)
        {
            // The path is resolved before the user check, so the configuration provider is called
            // even when the check then throws.
            var realmConfigPath = _userContextRealmConfigurationProvider.GetRealmConfiguration(User).DatabasePath;

            // Only user ids are compared. The message names the project id, which concatenates as
            // empty when projectContext or its Project is null.
            if (projectContext?.User?.Id != User.Id)
            {
                throw new Exception("Wrong user context, cannot archive project " + projectContext?.Project?.Id);
            }

            zipOutputStream.PutNextEntry(new ZipEntry(Path.GetFileName(realmConfigPath)));
            // Unlike the project databases, there is no File.Exists check here, so File.Open
            // throws when the user database file is missing.
            using (var realmStream = File.Open(realmConfigPath, FileMode.Open, FileAccess.Read))
            {
                await realmStream.CopyToAsync(zipOutputStream);
            }
            zipOutputStream.CloseEntry();
        }

        private void OpenRealmService()
        {
            var realmConfiguration = _userContextRealmConfigurationProvider.GetRealmConfiguration(User);
            _userContextRealmService = _realmServiceProvider.GetRealmService(realmConfiguration);
        }
    }
}
