/*
 * Reports total and available device memory as two attributes of a "DeviceMemoryInfo" metadata
 * entry. It awaits the memory service for a fresh reading on every call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Contract.Device;
using Common.Extension;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
    using MetaData = global::Presentation.Contract.Provider.MetaData;

    internal class DeviceMemoryInfoMetaDataCollector : IMetaDataCollector
    {
        private readonly IDeviceMemoryService _deviceMemoryService;

        public DeviceMemoryInfoMetaDataCollector(IDeviceMemoryService deviceMemoryService)
        {
            deviceMemoryService.AssertNotNull(nameof(deviceMemoryService));
            _deviceMemoryService = deviceMemoryService;
        }

        public async Task<MetaData> CollectMetaDataAsync()
        {
            IMemoryInfo memoryInfo = await _deviceMemoryService.GetMemoryInfoAsync();

            var attributes = new Dictionary<string, string>
            {
                { "TotalMemory", $"{memoryInfo.TotalDeviceMemory}MB" },
                { "AvailableMemory", $"{memoryInfo.AvailableDeviceMemory}MB" }
            };
            
            return new MetaData("DeviceMemoryInfo", attributes);
        }
    }
}
