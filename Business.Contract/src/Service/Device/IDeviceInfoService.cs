/*
 * Generates a DeviceInfo value asynchronously.
 */
using Business.Contract.Model.Device;
using System.Threading.Tasks;

namespace Business.Contract.Service.Device
{
    public interface IDeviceInfoService
    {
        Task<DeviceInfo> GenerateDeviceInfoAsync();
    }
}
