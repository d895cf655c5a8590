/*
 * Produces device information by calling an injected factory on every request and returning the
 * value as an already completed task, with no asynchronous work.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Device;
using Business.Contract.Service.Device;
using Common.Extension;

namespace Business.Service.Device
{
    internal class DeviceInfoService : IDeviceInfoService
    {
        private readonly Func<DeviceInfo> _deviceInfoFactory;

        public DeviceInfoService(Func<DeviceInfo> deviceInfoFactory)
        {
            deviceInfoFactory.AssertNotNull(nameof(deviceInfoFactory));

            _deviceInfoFactory = deviceInfoFactory;
        }

        public Task<DeviceInfo> GenerateDeviceInfoAsync()
        {
            return Task.FromResult(_deviceInfoFactory.Invoke());
        }
    }
}
