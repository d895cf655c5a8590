/*
 * Total and free device storage, both as unsigned 64-bit counts.
 */
namespace ApplicationService.Contract.Device
{
    public interface IDeviceStorageInfo
    {
        ulong TotalDeviceStorageSpace { get; }

        ulong FreeDeviceStorageSpace { get; }
    }
}
