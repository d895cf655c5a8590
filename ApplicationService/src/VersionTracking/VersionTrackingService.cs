/*
 * Exposes Xamarin.Essentials version tracking through an interface, using read-only pass-through
 * properties and one setup call.
 */
using System.Collections.Generic;
using ApplicationService.Contract.VersionTracking;

namespace ApplicationService.VersionTracking
{
    public class VersionTrackingService : IVersionTrackingService
    {
        public string CurrentVersion => Xamarin.Essentials.VersionTracking.CurrentVersion;

        public string FirstInstalledVersion => Xamarin.Essentials.VersionTracking.FirstInstalledVersion;

        public bool IsFirstLaunchEver => Xamarin.Essentials.VersionTracking.IsFirstLaunchEver;

        public bool IsFirstLaunchForCurrentVersion => Xamarin.Essentials.VersionTracking.IsFirstLaunchForCurrentVersion;

        public IEnumerable<string> VersionHistory => Xamarin.Essentials.VersionTracking.VersionHistory;

        public void Init()
        {
            // Track records the running version in the stored history. It should run once at
            // startup, before the first-launch flags and the history reflect this launch.
            Xamarin.Essentials.VersionTracking.Track();
        }
    }
}
