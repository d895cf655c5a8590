// Stands in for Xamarin.Essentials' VersionTracking: the versions launched are kept in the app's preferences.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Essentials
{
    public static partial class VersionTracking
    {
        private const string _versionsKey = "VersionTracking.Versions";

        private static bool _isFirstLaunchEver;
        private static bool _isFirstLaunchForCurrentVersion;

        public static string CurrentVersion => AppInfo.VersionString;

        public static IEnumerable<string> VersionHistory => (Preferences.Get(_versionsKey, null) ?? string.Empty).Split('|').Where(v => v.Length > 0).ToList();

        public static string FirstInstalledVersion => VersionHistory.FirstOrDefault();

        public static bool IsFirstLaunchEver => _isFirstLaunchEver;

        public static bool IsFirstLaunchForCurrentVersion => _isFirstLaunchForCurrentVersion;

        /// <summary>
        /// Records the current version as launched.
        /// </summary>
        public static void Track()
        {
            var versions = VersionHistory.ToList();
            _isFirstLaunchEver = versions.Count == 0;
            _isFirstLaunchForCurrentVersion = !versions.Contains(CurrentVersion);
            if (_isFirstLaunchForCurrentVersion)
            {
                versions.Add(CurrentVersion);
                // Only version names are kept, under one preferences key joined by '|'; Essentials
                // also tracks build numbers and their history.
                Preferences.Set(_versionsKey, string.Join("|", versions));
            }
        }
    }
}
