/*
 * Tracks which data storage model version the app's stored data uses and upgrades it with the
 * registered migrators. The current version is read from an app preference, and a missing value
 * counts as 0. The latest version is the highest target version among the migrators. A migration
 * runs exactly one migrator, whose from and to versions must equal the current and latest
 * versions, and then writes the latest version back to the preference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Service.DataMigration;
using Business.Delegate;
using Common.Extension;

namespace Business.Service.DataMigration
{
    internal class DataMigrationService : IDataMigrationService
    {
        /// <summary>
        /// Preference key under which the version is stored as a decimal string.
        /// </summary>
        private const string _appPreferencesDataStorageModelVersionKey = "_v";

        private readonly IList<IDataMigrator> _migrators;
        private readonly IBusinessAppPreferencesServiceDelegate _businessAppPreferencesServiceDelegate;

        public DataMigrationService(IEnumerable<IDataMigrator> migrators, IBusinessAppPreferencesServiceDelegate businessAppPreferencesServiceDelegate)
        {
            migrators.AssertNotNull(nameof(migrators));
            businessAppPreferencesServiceDelegate.AssertNotNull(nameof(businessAppPreferencesServiceDelegate));

            _businessAppPreferencesServiceDelegate = businessAppPreferencesServiceDelegate;
            _migrators = migrators.ToList();
        }

        /// <summary>
        /// True only when the migrators reach a higher version than the stored one; with no
        /// migrators, GetLatestDataStorageModelVersion throws instead of returning false.
        /// </summary>
        public bool NeedMigration => GetLatestDataStorageModelVersion() > GetCurrentDataStorageModelVersion();

        public async Task MigrateDataAsync()
        {
            var currentModelVersion = GetCurrentDataStorageModelVersion();
            var latestModelVersion = GetLatestDataStorageModelVersion();

            // Only an exact match returns early; a stored version above the latest goes on to the
            // migrator search below.
            if (latestModelVersion == currentModelVersion)
            {
                return;
            }

            if (!_migrators.Any(m => m != null))
            {
                throw new Exception("No data storage model migrator registered.");
            }

            // There is no chaining across several migrators. For example, with current 0 and
            // latest 3, a migrator from 0 to 3 must exist; migrators from 0 to 1 and from 1 to 3
            // alone lead to the exception below.
            var migrator = _migrators
                .Where(m => m.FromDataStorageModelVersion == currentModelVersion && m.ToDataStorageModelVersion == latestModelVersion)
                .FirstOrDefault();

            if (migrator == null)
            {
                throw new Exception($"No registered migrator that can migrate from data storage model version {currentModelVersion} to {latestModelVersion}.");
            }

            await migrator.MigrateDataAsync();
            // The version is written only after the migrator completes, so if the migrator throws,
            // the old version stays and the next call tries the same migration again.
            SetCurrentDataStorageModelVersionToLatest();
        }

        private void SetCurrentDataStorageModelVersionToLatest()
        {
            var latestModelVersion = GetLatestDataStorageModelVersion();
            _businessAppPreferencesServiceDelegate.SetString(_appPreferencesDataStorageModelVersionKey, latestModelVersion.ToString());
        }

        private int GetCurrentDataStorageModelVersion()
        {
            var versionValue = _businessAppPreferencesServiceDelegate.GetString(_appPreferencesDataStorageModelVersionKey);

            // No stored value means data that has never been stamped with a version, which is
            // treated as version 0.
            if (versionValue == null)
            {
                return 0;
            }

            // The sequence "._" is removed before parsing; any other non-numeric content makes
            // int.Parse throw.
            return int.Parse(versionValue.Replace("._", string.Empty));
        }

        private int GetLatestDataStorageModelVersion()
        {
            // Takes the highest target version; First throws on an empty list, which also makes
            // NeedMigration and MigrateDataAsync throw.
            return _migrators
                .OrderByDescending(m => m.ToDataStorageModelVersion)
                .First()
                .ToDataStorageModelVersion;
        }
    }
}
