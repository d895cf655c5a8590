using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Contract
{

    /// <summary>
    /// IInstallationManager should be initiated during shell/app initilization.
    /// 
    /// During the shell/app startup you should try get re-request installation.
    /// If it is unavailable you should explicitly generate installation id and store it in accessable storage.
    /// </summary>
    public interface IInstallationManager
    {
        /// <summary>
        /// A false result means no stored installation exists yet, so a new one has to be created.
        /// </summary>
        bool TryGetInstallation(out IInstallation installation);
        Task<IDeviceInfo> CollectDeviceInfoAsync();
        /// <summary>
        /// Called with a newly created installation so the host can persist it for later
        /// TryGetInstallation calls.
        /// </summary>
        void OnInstallationCreated(IInstallation installation);
    }
}
