/*
 * Identifies one installation by its id and its device details.
 */
namespace TalreRen.RDrive.Synchronization.Contract
{

    public interface IInstallation
    {
        string Id { get; }

        IDeviceInfo DeviceInfo { get; }
    }
}
