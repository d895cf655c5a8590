/*
 * Contract reporting first-launch flags, the current and first installed versions, and the version
 * history, plus an Init method for setup.
 */
using System.Collections.Generic;

namespace ApplicationService.Contract.VersionTracking
{
    public interface IVersionTrackingService
    {
        bool IsFirstLaunchEver { get; }

        bool IsFirstLaunchForCurrentVersion { get; }

        string CurrentVersion { get; }

        IEnumerable<string> VersionHistory { get; }

        string FirstInstalledVersion { get; }

        void Init();
    }
}
