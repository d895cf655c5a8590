/*
 * Contract for asynchronous memory readings, a support flag, and a LowMemory event that uses plain
 * EventHandler arguments.
 */
using System;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Device
{
    public interface IDeviceMemoryService
    {
        Task<IMemoryInfo> GetMemoryInfoAsync();

        bool IsSupported { get; }

        event EventHandler LowMemory;
    }
}
