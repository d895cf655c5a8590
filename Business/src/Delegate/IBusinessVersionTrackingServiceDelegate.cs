/*
 * Exposes the current and first installed version strings, two first-launch flags, and the
 * sequence of recorded versions.
 */
using System.Collections.Generic;

namespace Business.Delegate
{
    public interface IBusinessVersionTrackingServiceDelegate
    {
        string CurrentVersion { get; }
        string FirstInstalledVersion { get; }

        bool IsFirstLaunchEver { get; }
        bool IsFirstLaunchForCurrentVersion { get; }

        IEnumerable<string> VersionHistory { get; }
    }
}
