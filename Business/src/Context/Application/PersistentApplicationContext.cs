/*
 * Keeps application-level state in an app-wide Realm database: the last logged-in user, plus an
 * archiving step that copies that database into a zip. The Realm service is opened lazily from the
 * configuration provider on first use. User reads and writes run through it on its Realm thread,
 * converting between stored and business user objects. Archiving bypasses the service and reads
 * the database file straight from the path in the same configuration, adding the encryption key as
 * a second entry when one is set.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Project;
using Business.Extension;
using Business.Model.EntityConverter;
using Business.Service.Project;
using Common.Extension;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Service.Realm;
using ICSharpCode.SharpZipLib.Zip;
using Realms;

namespace Business.Context.Application
{
    internal class PersistentApplicationContext: IApplicationContext, IProjectComponentArchiver
    {
        private readonly Lazy<IRealmService> _realmService;
        private readonly IApplicationContextRealmConfigurationProvider _applicationContextRealmConfigurationProvider;
        private readonly IEntityConverter<RealmUser, IUser> _entityConverter;

        public PersistentApplicationContext(
            IRealmServiceProvider realmServiceProvider,
            IApplicationContextRealmConfigurationProvider applicationContextRealmConfigurationProvider,
            IEntityConverter<RealmUser, IUser> entityConverter)
        {
            realmServiceProvider.AssertNotNull(nameof(realmServiceProvider));
            applicationContextRealmConfigurationProvider.AssertNotNull(nameof(applicationContextRealmConfigurationProvider));
            entityConverter.AssertNotNull(nameof(entityConverter));

            // Deferred so that the configuration is only built, and the service only requested,
            // when RealmService or a user method is first used.
            _realmService = new Lazy<IRealmService>(
                () =>
                {
                    var realmConfig = applicationContextRealmConfigurationProvider.GetRealmConfiguration();
                    return realmServiceProvider.GetRealmService(realmConfig);
                });

            _applicationContextRealmConfigurationProvider = applicationContextRealmConfigurationProvider;
            _entityConverter = entityConverter;
        }

        public IUser LastLoggedInUser
        {
            // Both accessors block the calling thread until the asynchronous read or write
            // finishes.
            get => GetLastLoggedInUserAsync().GetAwaiter().GetResult();
            set => StoreLastLoggedInUserAsync(value).GetAwaiter().GetResult();
        }

        public IRealmService RealmService => _realmService.Value;

        public async Task ArchiveProjectComponentsAsync(
            IProjectContext projectContext,
            ZipOutputStream zipOutputStream,
            ResourceArchiveType resourceArchiveType = ResourceArchiveType.NotSynchronized,
            System.Threading.CancellationToken? cancellationToken = null)
        {
            var realmConfig = _applicationContextRealmConfigurationProvider.GetRealmConfiguration();
            var dbPath = realmConfig.DatabasePath;
            var encryptionKey = realmConfig.EncryptionKey;

            zipOutputStream.PutNextEntry(new ZipEntry((Path.GetFileName(dbPath))));

            // Copies the raw database bytes into the entry just opened; the entry is closed only
            // after the whole file has been copied.
            using (var dbInputStream = File.Open(dbPath, FileMode.Open, FileAccess.Read))
            {
                await dbInputStream.CopyToAsync(zipOutputStream);
            }

            zipOutputStream.CloseEntry();

            if (encryptionKey != null)
            {
                zipOutputStream.PutNextEntry(new ZipEntry("RealmDatabaseEncryptionKey.txt"));

                // The final true leaves the zip stream open when the writer is disposed, while
                // disposing still flushes the hex text into the current entry before CloseEntry.
                using (var streamWriter = new StreamWriter(zipOutputStream, Encoding.UTF8, 1024, true))
                {
                    streamWriter.Write(encryptionKey.ToHexString());
                }
                
                zipOutputStream.CloseEntry();
            }
        }

        public Task<IUser> GetLastLoggedInUserAsync()
        {
            return _realmService.Value.ExecuteInRealmThreadAsync(realm =>
            {
                // At most one user is stored, because storing removes all existing users first;
                // when none is stored the result is null.
                var realmUser = realm.All<RealmUser>().FirstOrDefault();
                if (realmUser == null)
                {
                    return null;
                }

                using (var context = ConversionContext.CreateNew())
                {
                    // The conversion is resolved synchronously inside the Realm thread callback,
                    // within a fresh conversion context that is disposed afterwards.
                    return _entityConverter.Convert(realmUser, context).ResolveAsync().GetAwaiter().GetResult();
                }
            });

        }

        public Task StoreLastLoggedInUserAsync(IUser user)
        {
            return _realmService.Value.ExecuteInRealmThreadAsync(realm =>
            {
                realm.Write(() =>
                {
                    // Clearing first keeps at most one stored user, and a null user simply leaves
                    // the table empty.
                    realm.RemoveAll<RealmUser>();

                    if (user == null)
                    {
                        return;
                    }

                    var internalUser = user.ToDB();
                    realm.Add(internalUser, false);
                });
            });
        }
    }
}
