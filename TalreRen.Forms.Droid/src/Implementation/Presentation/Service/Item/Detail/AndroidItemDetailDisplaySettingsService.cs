/*
 * Decides whether the plan viewer control loads automatically by default on Android. Only devices
 * at API level 29 or above whose TotalDeviceMemory is at least 1024 * 4 get true.
 */
using Android.OS;
using ApplicationService.Contract.Device;
using Common.Contract.Storage;
using Common.Extension;
using Presentation.Implementation.Presentation.Service.Item.Detail;

namespace TalreRen.Forms.Droid.Implementation.Presentation.Service.Item.Detail
{
    public class AndroidItemDetailDisplaySettingsService : BaseItemDetailDisplaySettingsService
    {
        private readonly IDeviceMemoryService _deviceMemoryService;

        public AndroidItemDetailDisplaySettingsService(IStorageService<string, string> storageService, IDeviceMemoryService deviceMemoryService) : base(storageService)
        {
            deviceMemoryService.AssertNotNull(nameof(deviceMemoryService));
            _deviceMemoryService = deviceMemoryService;
        }

        protected override bool GetAutoLoadPlanViewerControlDefaultValue()
        {
            // The API level check runs first, so older devices never make the blocking memory
            // query.
            if ((int)Build.VERSION.SdkInt < 29)
            {
                return false;
            }

            var memorInfo = _deviceMemoryService.GetMemoryInfoAsync().GetAwaiter().GetResult();
            // For example, a TotalDeviceMemory of 4095 returns false, while 4096 returns true.
            if (memorInfo.TotalDeviceMemory < 1024UL * 4)
            {
                return false;
            }

            return true;
        }
    }
}
