/*
 * Gives one user's project access to its three Realm databases (main, projection and metadata),
 * its resource service and its stored installation info. It can also delete the project or write
 * it into a zip archive. The databases are opened lazily on first property access, and only those
 * that were actually opened are closed on deletion or disposal. Export writes each database file
 * that exists, then a small JSON entry with the user and project ids, then the resources of
 * entities still flagged for synchronization, which are found by reflecting over every concrete
 * ISynchronizable type. Every public member except User, Project and Dispose goes through
 * CheckDisposed, so after Dispose they throw.
 */
using Business.Contract.Model.Installation;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.ContentEncryption;
using Business.Contract.Service.Project;
using Business.Contract.Service.Resource;
using Business.Context.User;
using Business.Delegate;
using Business.Extension.Installation;
using Business.Resource;
using Business.Service.Project;
using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.Extension;
using Data.RealmDatabase.Model;
using Data.RealmDatabase.Model.Installation;
using Data.RealmDatabase.Service.Realm;
using Data.RestApi.Contract.Service.AutomationRule;
using Data.RestApi.Contract.Service.Permission;
using EntitySynchronizer.Contract.Entity;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Realms;
using Realms.Schema;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Business.Context.Project
{
    /// <summary>
    /// This project context instance represents a project folder on the user's device as its access point.
    /// Expected constructor input is a project instance and realm database configuration provider.
    /// If the latter are missing or null, the corresponding exception is thrown.
    /// </summary>
    internal class PersistentProjectContext: IProjectContext, IDisposable, IProjectComponentArchiver
    {
        private readonly ILogger _logger;
        private readonly IUser _user;
        private readonly IProject _project;
        private readonly IUserContextProvider _userContextProvider;
        private readonly IProjectContextRealmConfigurationProvider _projectContextRealmConfigurationProvider;
        /// <summary>
        /// Each of the three realm services is built on first access through its Lazy and reused
        /// afterwards; IsValueCreated is how DeleteProjectAsync and Dispose tell whether a database
        /// was ever opened.
        /// </summary>
        private readonly Lazy<IRealmService> _lazyProjectRealmService;
        private readonly Lazy<IRealmService> _lazyProjectProjectionRealmService;
        private readonly Lazy<IRealmService> _lazyProjectMetaDataRealmService;
        private readonly IResourceService _resourceService;
        private readonly IRealmEntityResourceIdentifier _realmEntityResourceIdentifier;
        private readonly IBusinessFilePathDelegate _businessFilePathDelegate;
        private readonly IContentEncryptionService _contentEncryptionService;
        /// <summary>
        /// These are factories rather than instances: the automation rule and permission storages
        /// are resolved per call from user and project, and here they are only used to remove those
        /// storages in DeleteProjectAsync.
        /// </summary>
        private readonly Func<IUser, IProject, IStorageService<IEnumerable<IAutomationRule>>> _automationRulesStorageServiceProvider;
        private readonly Func<IUser, IProject, IStorageService<IPermissionRuleSet>> _permissionSetStorageServiceProvider;

        /// <summary>
        /// Holds the non-interface types from the assembly that declares ISynchronizable; each one
        /// is queried for rows needing sync during export.
        /// </summary>
        private readonly IList<Type> _realmSynchronizableTypes;

        /// <summary>
        /// Set once by Dispose and read by CheckDisposed; it is never reset.
        /// </summary>
        private bool _isDisposed;

        public PersistentProjectContext(
            ILogger logger,
            IUser user,
            IProject project,
            IUserContextProvider userContextProvider,
            IRealmServiceProvider realmServiceProvider,
            IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider,
            IResourceService resourceService,
            IRealmEntityResourceIdentifier realmEntityResourceIdentifier,
            IBusinessFilePathDelegate businessFilePathDelegate,
            Func<IUser, IProject, IStorageService<IEnumerable<IAutomationRule>>> automationRulesStorageServiceProvider,
            Func<IUser, IProject, IStorageService<IPermissionRuleSet>> permissionSetStorageServiceProvider)
        {
            user.AssertNotNull(nameof(user));
            project.AssertNotNull(nameof(project));
            userContextProvider.AssertNotNull(nameof(userContextProvider));
            realmServiceProvider.AssertNotNull(nameof(realmServiceProvider));
            projectContextRealmConfigurationProvider.AssertNotNull(nameof(projectContextRealmConfigurationProvider));
            resourceService.AssertNotNull(nameof(resourceService));
            realmEntityResourceIdentifier.AssertNotNull(nameof(realmEntityResourceIdentifier));
            businessFilePathDelegate.AssertNotNull(nameof(businessFilePathDelegate));
            automationRulesStorageServiceProvider.AssertNotNull(nameof(automationRulesStorageServiceProvider));
            permissionSetStorageServiceProvider.AssertNotNull(nameof(permissionSetStorageServiceProvider));

            _logger = logger;
            _user = user;
            _project = project;
            _userContextProvider = userContextProvider;
            _projectContextRealmConfigurationProvider = projectContextRealmConfigurationProvider;
            _resourceService = resourceService;
            _realmEntityResourceIdentifier = realmEntityResourceIdentifier;
            _businessFilePathDelegate = businessFilePathDelegate;
            _automationRulesStorageServiceProvider = automationRulesStorageServiceProvider;
            _permissionSetStorageServiceProvider = permissionSetStorageServiceProvider;

            _isDisposed = false;

            // The directory check only chooses which log message is written; this constructor
            // creates nothing on disk.
            if (Directory.Exists(_businessFilePathDelegate.GetProjectContextDirectoryPath(_user, _project)))
            {
                _logger.Debug($"Project context opened for {_project} of {_user}.");
            }
            else
            {
                _logger.Debug($"Project context created for {_project} of {_user}.");
            }

            // Lazy's default thread-safety mode runs the factory at most once, even under
            // concurrent first access, so each database gets a single realm service; its
            // configuration is also resolved only at that moment.
            _lazyProjectRealmService = new Lazy<IRealmService>(() =>
            {
                var realmConfiguration = _projectContextRealmConfigurationProvider.GetProjectRealmConfiguration(_user, _project);
                return realmServiceProvider.GetRealmService(realmConfiguration);
            });

            _lazyProjectProjectionRealmService = new Lazy<IRealmService>(() =>
            {
                var realmConfiguration = _projectContextRealmConfigurationProvider.GetProjectProjectionRealmConfiguration(_user, _project);
                return realmServiceProvider.GetRealmService(realmConfiguration);
            });

            _lazyProjectMetaDataRealmService = new Lazy<IRealmService>(() =>
            {
                var realmConfiguration = _projectContextRealmConfigurationProvider.GetProjectMetaDataRealmConfiguration(_user, _project);
                return realmServiceProvider.GetRealmService(realmConfiguration);
            });

            var realmSynchronizableType = typeof(ISynchronizable);
            // The assembly is scanned once per context instance; abstract classes pass this filter
            // as well, since only interfaces are excluded.
            _realmSynchronizableTypes = realmSynchronizableType.Assembly.GetTypes().Where(t => realmSynchronizableType.IsAssignableFrom(t) && !t.IsInterface).ToList();
        }

        public IUser User => _user;

        public IProject Project => _project;

        public IRealmService ProjectRealmService
        {
            get
            {
                CheckDisposed();

                // The first read of this property opens the main project database.
                return _lazyProjectRealmService.Value;
            }
        }

        public IRealmService ProjectProjectionRealmService
        {
            get
            {
                CheckDisposed();

                return _lazyProjectProjectionRealmService.Value;
            }
        }

        public IRealmService ProjectMetaDataRealmService
        {
            get
            {
                CheckDisposed();

                return _lazyProjectMetaDataRealmService.Value;
            }
        }

        public IResourceService ResourceService
        {
            get
            {
                CheckDisposed();

                return _resourceService;
            }
        }

        public IInstallationInfo InstallationInfo
        {
            get
            {
                CheckDisposed();

                // Blocks the calling thread until the metadata realm thread has read the row;
                // returns null when nothing was stored.
                return GetInstallationInfoAsync().Result;
            }

            set
            {
                CheckDisposed();

                // Blocks until the write finishes. A null value throws directly from
                // StoreInstallationInfoAsync before any task exists, because that method is not
                // async.
                StoreInstallationInfoAsync(value).Wait();
            }
        }

        public async Task DeleteProjectAsync()
        {
            CheckDisposed();

            // Prepare the list of realm databases associated with this project
            // in the order so that the main project database is deleted last
            var realmDatabases = new List<(RealmConfigurationBase realmConfig, Lazy<IRealmService> realmService)>
            { 
                (_projectContextRealmConfigurationProvider.GetProjectMetaDataRealmConfiguration(_user, _project), _lazyProjectMetaDataRealmService),
                (_projectContextRealmConfigurationProvider.GetProjectProjectionRealmConfiguration(_user, _project), _lazyProjectProjectionRealmService),
                (_projectContextRealmConfigurationProvider.GetProjectRealmConfiguration(_user, _project), _lazyProjectRealmService)
            };

            // A database is closed and disposed only if its service was created, so deleting a
            // project that was never opened opens nothing.
            foreach ((RealmConfigurationBase realmConfig, Lazy<IRealmService> lazyRealmService) in realmDatabases)
            {
                if (lazyRealmService.IsValueCreated)
                {
                    var realmService = lazyRealmService.Value;

                    await realmService.CloseAsync();
                    realmService.Dispose();
                }
                // A failed deletion is logged as a warning and the loop continues, so the
                // remaining databases and the storages below are still removed.
                try
                {
                    Realm.DeleteRealm(realmConfig);
                }
                catch (Exception e)
                {
                    _logger.Warn(e.ToString());
                }
            }

            // Delete also the automation rules, permissions and resources of this project
            await _automationRulesStorageServiceProvider(User, Project).RemoveStorageAsync();
            // Unlike the database deletions above, failures in these three removals propagate, and
            // the project directory below is then left in place.
            await _permissionSetStorageServiceProvider(User, Project).RemoveStorageAsync();
            await _resourceService.DeleteProjectScopeResourcesAsync(User, Project);

            // Deletes recursively. A directory that was never created, for example when no
            // database was ever opened, is skipped.
            var projectContextDirectoryPath = _businessFilePathDelegate.GetProjectContextDirectoryPath(_user, _project);
            if (Directory.Exists(projectContextDirectoryPath))
            {
                Directory.Delete(projectContextDirectoryPath, true);
            }
        }

        /// <summary>
        /// Writes into a stream the caller owns: entries are added and closed here, but the
        /// ZipOutputStream itself is neither finished nor disposed.
        /// </summary>
        public async Task ArchiveProjectComponentsAsync(   IProjectContext projectContext,
                                                    ZipOutputStream zipOutputStream,
                                                    ResourceArchiveType resourceArchiveType = ResourceArchiveType.NotSynchronized,
                                                    CancellationToken? cancellationToken = null)
        {
            CheckDisposed();

            // Only project ids are compared here, not users.
            if (projectContext?.Project?.Id != _project.Id)
            {
                throw new Exception("Wrong project context, cannot archive project " + projectContext?.Project?.Id);
            }

            // The database files come from this context's own configuration, while the id entry
            // and the resources below come from the passed projectContext; the id check above is
            // what ties the two together.
            var realmProjectConfig = _projectContextRealmConfigurationProvider.GetProjectRealmConfiguration(_user, _project);
            var realmProjectionConfig = _projectContextRealmConfigurationProvider.GetProjectProjectionRealmConfiguration(_user, _project);
            var realmMetaConfig = _projectContextRealmConfigurationProvider.GetProjectMetaDataRealmConfiguration(_user, _project);

            foreach (var realmConfig in new[] { realmProjectConfig, realmProjectionConfig, realmMetaConfig })
            {
                var realmConfigPath = realmConfig.DatabasePath;

                // A database that was never created has no file and is left out of the archive.
                // Entry names are bare file names, so the realm files sit side by side at the
                // archive root.
                if (File.Exists(realmConfigPath))
                {
                    // Add realm
                    zipOutputStream.PutNextEntry(new ZipEntry(Path.GetFileName(realmConfigPath)));
                    // Opened read-only and streamed straight into the current entry.
                    using (var realmStream = File.Open(realmConfigPath, FileMode.Open, FileAccess.Read))
                    {
                        await realmStream.CopyToAsync(zipOutputStream);
                    }

                    zipOutputStream.CloseEntry();
                }
            }


            // Add user and project info
            zipOutputStream.PutNextEntry(new ZipEntry("project_context_info.txt"));
            // Newtonsoft writes this anonymous object as a single UTF-8 JSON object with the two
            // properties UserId and ProjectId.
            var projectContextInfo = new
            {
                UserId = projectContext.User.Id,
                ProjectId = projectContext.Project.Id
            };
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(projectContextInfo))))
            {
                await ms.CopyToAsync(zipOutputStream);
            }
            zipOutputStream.CloseEntry();

            // Resources are written last, after the realm files and the info entry.
            await ArchiveFileResourcesAsync(zipOutputStream, projectContext, resourceArchiveType);
        }

        private async Task ArchiveFileResourcesAsync(ZipOutputStream zipOutputStream, IProjectContext projectContext, ResourceArchiveType resourceArchiveType)
        {
            // Full throws here, and the thrown exception propagates out of the export. Any other
            // value archives the unsynced resources.
            if (resourceArchiveType == ResourceArchiveType.Full)
            {
                throw new Exception($"Archive type not yet supported {resourceArchiveType}");
            }

            // Each resource entry is named by joining this folder name and the resource id with
            // Path.Combine.
            var resourceFolderName = "UnsyncedResource";
            // Any exception while collecting or copying resources becomes an
            // export_resources_log.txt entry holding its text, instead of failing the export;
            // resources already written stay in the archive.
            try
            {
                var unsyncedResources = await GetUnsyncedResourcesAsync(projectContext);

                foreach (var relationResource in unsyncedResources)
                {
                    // A resource whose file does not exist is skipped, and no log entry is written
                    // for it.
                    if (projectContext.ResourceService.Exists(relationResource))
                    {
                        zipOutputStream.PutNextEntry(new ZipEntry(Path.Combine(resourceFolderName, relationResource.ResourceId)));
                        using (var resourceStream = await projectContext.ResourceService.GetResourceStreamAsync(relationResource, AccessMode.Read))
                        {
                            await resourceStream.CopyToAsync(zipOutputStream);
                        }

                        zipOutputStream.CloseEntry();
                    }
                }
            }
            catch (Exception e)
            {
                zipOutputStream.PutNextEntry(new ZipEntry("export_resources_log.txt"));
                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(e.ToString())))
                {
                    await ms.CopyToAsync(zipOutputStream);
                }
                zipOutputStream.CloseEntry();
            }
        }

        private Task<IEnumerable<IResourceDescription>> GetUnsyncedResourcesAsync(IProjectContext projectContext)
        {
            // Runs entirely on the realm thread of the passed context's main database, and the
            // result is materialized there with ToList before it leaves that thread.
            return projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Get objects
                var unsyncedEntities = new List<ISynchronizable>();
                foreach (var type in _realmSynchronizableTypes)
                {
                    // AllUnsynced is generic, so reflection closes it over each runtime type.
                    // MakeGenericMethod throws if a type breaks its class, IRealmObject or
                    // ISynchronizable constraints, and that exception ends up in the export log
                    // entry.
                    var genericMethod = GetType().GetMethod(nameof(AllUnsynced), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .MakeGenericMethod(type);
                    unsyncedEntities.AddRange(((IEnumerable)genericMethod.Invoke(this, new object[] { realm })).Cast<ISynchronizable>());
                }

                // Each entity's resource is identified through its relation (a field history's
                // image, a document's file). An entry is dropped when none is found.
                var unsyncedResourceDescription = unsyncedEntities.Select(x => _realmEntityResourceIdentifier.GetResourceDescription((Realms.IRealmObject)x, projectContext.User, projectContext.Project)).Where(x => x != null);
                return (IEnumerable<IResourceDescription>)unsyncedResourceDescription.ToList();
            });
        }

        private IList<T> AllUnsynced<T>(Realm realm) where T : class, IRealmObject, ISynchronizable
        {
            // The lookup uses the class's simple name, so a type without a table returns an empty
            // list instead of causing a query error.
            if (!realm.Schema.TryFindObjectSchema(typeof(T).Name, out ObjectSchema _))
            {
                // the project database may have have been deserialized from an older app version, where the entity type did not exist
                return new List<T>();
            }

            var query = realm.All<T>();

            // Builds t => t.NeedSync with the property resolved on the concrete T at runtime, so
            // the filter given to Realm is a plain member access on the class itself. For example,
            // with NeedSync true on two of five rows, two objects come back.
            var parameter = Expression.Parameter(typeof(T), "t");
            var expression = Expression.Lambda<Func<T, bool>>(
                Expression.Property(parameter, nameof(ISynchronizable.NeedSync)), parameter);

            return query.Where(expression).ToList();
        }

        /// <summary>
        /// Gets and returns the installation info for this project, if any. If no installation info
        /// has been stored or is non-existent, it will return null.
        /// </summary>
        private Task<IInstallationInfo> GetInstallationInfoAsync()
        {
            // StoreInstallationInfoAsync removes all rows before adding one, so at most one row is
            // expected and FirstOrDefault picks it.
            return ProjectMetaDataRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                var realmInstallationInfo = realm.All<RealmInstallationInfo>().FirstOrDefault();
                return realmInstallationInfo?.ToAbstraction();
            });
        }

        /// <summary>
        /// Stores and updates the given installation info for this project.
        /// </summary>
        private Task StoreInstallationInfoAsync(IInstallationInfo installationInfo)
        {
            installationInfo.AssertNotNull(nameof(installationInfo));

            return ProjectMetaDataRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // The remove and the add share one write transaction, so readers never see the
                // table empty in between.
                realm.Write(() =>
                {
                    //Keep only one installation info per project, so that always the latest one is stored
                    realm.RemoveAll<RealmInstallationInfo>();
                    realm.Add(installationInfo.ToDB());
                });
            });
        }

        public void Dispose()
        {
            // Repeated calls return here, so this method disposes each realm service at most once.
            if (_isDisposed)
            {
                return;
            }

            // The flag is set before the services are disposed, so the properties already throw
            // while disposal is still running.
            _isDisposed = true;

            // Disposing of the Realm database resources kept open by this context
            // so that the database can be closed properly.
            if (_lazyProjectRealmService.IsValueCreated)
            {
                // Checking IsValueCreated first keeps Dispose from opening a database only to
                // close it.
                _lazyProjectRealmService.Value.Dispose();
            }

            if (_lazyProjectProjectionRealmService.IsValueCreated)
            {
                _lazyProjectProjectionRealmService.Value.Dispose();
            }

            if (_lazyProjectMetaDataRealmService.IsValueCreated)
            {
                _lazyProjectMetaDataRealmService.Value.Dispose();
            }
        }

        private void CheckDisposed()
        {
            if (_isDisposed)
            {
                throw new Exception("This project context has been disposed and cannot be accessed.");
            }
        }
    }
}
