/*
 * Reports total and free device storage as two attributes of a "DeviceStorageInfo" metadata entry.
 * It awaits the storage service on each call and formats both values with FormatStorageSpace.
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

    internal class DeviceStorageInfoMetaDataCollector : IMetaDataCollector
    {
        private readonly IDeviceStorageInfoService _deviceStorageInfoService;

        public DeviceStorageInfoMetaDataCollector(IDeviceStorageInfoService deviceStorageInfoService)
        {
            deviceStorageInfoService.AssertNotNull(nameof(deviceStorageInfoService));
            _deviceStorageInfoService = deviceStorageInfoService;
        }

        public async Task<MetaData> CollectMetaDataAsync()
        {
            IDeviceStorageInfo storageInfo = await _deviceStorageInfoService.GetStorageInfoAsync();

            var attributes = new Dictionary<string, string>
            {
                { "TotalStorage", FormatStorageSpace(storageInfo.TotalDeviceStorageSpace) },
                { "FreeStorage", FormatStorageSpace(storageInfo.FreeDeviceStorageSpace) }
            };

            return new MetaData("DeviceStorageInfo", attributes);
        }

        /// <summary>
        /// Treats the input as megabytes and switches to gigabytes only above 1024. For example,
        /// 2048 gives "2 GB" and 1536 gives "1.5 GB", while exactly 1024 stays "1024 MB". The float
        /// cast keeps the fraction that integer division would drop, and interpolation formats the
        /// number in the current culture.
        /// </summary>
        private string FormatStorageSpace(ulong storageSpaceMB)
        {
            if (storageSpaceMB > 1024)
            {
                return $"{(float) storageSpaceMB / 1024} GB";
            }

            return $"{storageSpaceMB} MB";
        }
    }
}
