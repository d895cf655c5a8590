/*
 * Total and available device memory as unsigned 64-bit counts.
 */
namespace ApplicationService.Contract.Device
{
    public interface IMemoryInfo
    {
        ulong TotalDeviceMemory { get; }

        ulong AvailableDeviceMemory { get; }
    }
}
