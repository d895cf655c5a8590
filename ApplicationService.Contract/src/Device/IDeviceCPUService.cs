/*
 * Contract for reading CPU usage asynchronously, plus a flag saying whether the device supports
 * it.
 */
using System.Threading.Tasks;

namespace ApplicationService.Contract.Device
{
    public interface IDeviceCPUService
    {
        Task<ICPUInfo> GetCPUInfoAsync();

        bool IsSupported { get; }
    }
}
