/*
 * Installation entity exposing a DeviceInfo struct, which the getter returns as a copy.
 */
namespace Business.Contract.Model.Installation
{
    public interface IInstallationInfo : IEntity
    {
        global::Business.Contract.Model.Device.DeviceInfo DeviceInfo { get; }
    }
}
