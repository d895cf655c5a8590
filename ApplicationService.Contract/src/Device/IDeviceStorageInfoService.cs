/*
 * Contract that returns a device storage snapshot asynchronously.
 */
using System.Threading.Tasks;

namespace ApplicationService.Contract.Device
{
    public interface IDeviceStorageInfoService
    {
        Task<IDeviceStorageInfo> GetStorageInfoAsync();
    }
}
