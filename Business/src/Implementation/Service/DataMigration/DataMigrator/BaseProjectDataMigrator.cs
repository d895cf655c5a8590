/*
 * Upgrades every project database, then every project metadata database, found under a company
 * directory tree from one storage model version to the next. Subclasses supply the version pair,
 * the directory, the file names to search for and the migration callbacks. The base class finds
 * the files, sets the matching callback on a Realm configuration from the provider, and opens each
 * Realm once, which is what lets Realm run the callback. Files are handled one at a time, and
 * every project file is finished before any metadata file starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Delegate;
using Business.Service.DataMigration;
using Common.Contract.Logger;
using Common.Extension;
using Realms;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal abstract class BaseProjectDataMigrator : IDataMigrator
    {
        private readonly ILogger _logger;
        private readonly IBusinessAppPrivateDirectoryPathProviderDelegate
            _businessAppPrivateDirectoryPathProviderDelegate;
        private readonly IProjectContextRealmConfigurationProvider _projectContextRealmConfigurationProvider;
        
        protected BaseProjectDataMigrator(ILogger logger, IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate, IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider)
        {
            logger.AssertNotNull(nameof(logger));
            businessAppPrivateDirectoryPathProviderDelegate.AssertNotNull(nameof(businessAppPrivateDirectoryPathProviderDelegate));
            projectContextRealmConfigurationProvider.AssertNotNull(nameof(projectContextRealmConfigurationProvider));
            _logger = logger;
            _businessAppPrivateDirectoryPathProviderDelegate = businessAppPrivateDirectoryPathProviderDelegate;
            _projectContextRealmConfigurationProvider = projectContextRealmConfigurationProvider;
        }
        
        protected IProjectContextRealmConfigurationProvider ProjectContextRealmConfigurationProvider =>
            _projectContextRealmConfigurationProvider;

        public abstract int FromDataStorageModelVersion { get; }

        public abstract int ToDataStorageModelVersion { get; }

        protected abstract string CompaniesDirectoryPath { get; }

        protected abstract string ProjectContextRealmFileName { get; }

        protected abstract string ProjectContextProjectionRealmFileName { get; }

        protected abstract string ProjectContextMetaDataRealmFileName { get; }

        /// <summary>
        /// Being virtual, a subclass can add steps around this sequence. The work inside each
        /// migrate call is synchronous, so the awaits only keep the files in strict order. An
        /// exception from one file stops the loop and leaves the later files unmigrated.
        /// </summary>
        public virtual async Task MigrateDataAsync()
        {
            var allProjectDbPaths = GetAllProjectDbPaths();
            foreach (var projectDbPath in allProjectDbPaths)
            {
                // Each file gets its own logger scope from Time, disposed when that file's
                // migration returns or throws.
                using (_logger.Time($"Migrating Project DB {projectDbPath}"))
                {
                    await MigrateProjectDbAsync(projectDbPath);    
                }
            }
     
            var allProjectMetaDataDbPaths = GetAllProjectMetaDataDbPaths();
            foreach (var projectMetaDataDbPath in allProjectMetaDataDbPaths)
            {
                using (_logger.Time($"Migrating Project MetaData DB  {projectMetaDataDbPath}"))
                {
                    await MigrateProjectMetaDataDbAsync(projectMetaDataDbPath);
                }
            }
        }

        private IEnumerable<string> GetAllProjectDbPaths()
        {
            // A missing companies directory yields no files instead of letting Directory.GetFiles
            // throw.
            if (!Directory.Exists(CompaniesDirectoryPath))
            {
                return Enumerable.Empty<string>();
            }
            
            string[] allCompanyProjectDbPaths;
            // The file name is used as a search pattern across all subdirectories, so each file
            // with that name at any depth is returned.
            allCompanyProjectDbPaths = Directory.GetFiles(CompaniesDirectoryPath, ProjectContextRealmFileName,
                SearchOption.AllDirectories);

            return allCompanyProjectDbPaths;
        }

        private IEnumerable<string> GetAllProjectMetaDataDbPaths()
        {
            // A null or empty metadata file name skips the metadata pass entirely.
            if (!Directory.Exists(CompaniesDirectoryPath) || string.IsNullOrEmpty(ProjectContextMetaDataRealmFileName))
            {
                return Enumerable.Empty<string>();
            }
            
            string[] allCompanyProjectMetaDataDbPaths;
            allCompanyProjectMetaDataDbPaths = Directory.GetFiles(CompaniesDirectoryPath,
                ProjectContextMetaDataRealmFileName,
                SearchOption.AllDirectories);

            return allCompanyProjectMetaDataDbPaths;
        }

        private Task MigrateProjectDbAsync(string dbPath)
        {
            var config = _projectContextRealmConfigurationProvider.GetRealmConfiguration(dbPath);
            // The callback must be set before the Realm is opened, because Realm calls it inside
            // GetInstance when the file's stored schema version is below the configured one; if
            // they already match, it is not called.
            config.MigrationCallback = DoProjectMigration;

            // The instance is opened only to trigger migration and is disposed at once, closing
            // the file before the next one is opened.
            using (Realm.GetInstance(config))
            {
            }
            
            return Task.CompletedTask;
        }

        private Task MigrateProjectMetaDataDbAsync(string dbPath)
        {
            var config = _projectContextRealmConfigurationProvider.GetProjectMetaDataRealmConfiguration(dbPath);
            config.MigrationCallback = DoProjectMetaDataMigration;

            using (Realm.GetInstance(config))
            {
            }
            
            return Task.CompletedTask;
        }

        /// <summary>
        /// Realm passes the file's previous schema version, and implementations reshape data
        /// through the migration's old and new realms.
        /// </summary>
        protected abstract void DoProjectMigration(Migration migration, ulong oldSchemaVersion);

        protected abstract void DoProjectMetaDataMigration(Migration migration, ulong oldSchemaVersion);
    }
}
