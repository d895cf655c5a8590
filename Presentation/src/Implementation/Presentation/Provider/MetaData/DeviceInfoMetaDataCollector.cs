/*
 * Reports the device platform, operating system version and model as three attributes of a
 * "DeviceInfo" metadata entry. The platform enum is turned into text by the injected enum
 * converter instead of a local switch. The version and model strings are used exactly as the
 * device info service returns them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Contract.Device;
using Common.Contract.Converter;
using Common.Extension;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
    using MetaData = global::Presentation.Contract.Provider.MetaData;

    internal class DeviceInfoMetaDataCollector : IMetaDataCollector
    {
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly IEnumConverter<Platform> _platformEnumConverter;

        public DeviceInfoMetaDataCollector(IDeviceInfoService deviceInfoService, IEnumConverter<Platform> platformEnumConverter)
        {
            deviceInfoService.AssertNotNull(nameof(deviceInfoService));
            platformEnumConverter.AssertNotNull(nameof(platformEnumConverter));
            _deviceInfoService = deviceInfoService;
            _platformEnumConverter = platformEnumConverter;
        }

        public Task<MetaData> CollectMetaDataAsync()
        {
            // The converter alone decides the platform's text form, so changing its mapping
            // changes what appears in this metadata.
            string platform = _platformEnumConverter.ToString(_deviceInfoService.Platform);
            string osVersion = _deviceInfoService.OsVersion;
            string model = _deviceInfoService.Model;

            var attributes = new Dictionary<string, string>
            {
                { "Platform", platform },
                { "OsVersion", osVersion },
                { "Model", model },
            };

            return Task.FromResult(new MetaData("DeviceInfo", attributes));
        }
    }
}
