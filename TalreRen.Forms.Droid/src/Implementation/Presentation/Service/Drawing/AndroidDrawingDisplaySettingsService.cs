/*
 * Chooses the Android default for the drawing display settings from total device memory. It fills
 * the base service's default hook with one of three downsampling tiers, whose target sizes come
 * from the constant provider.
 */
using ApplicationService.Contract.Device;
using Common.Contract.Storage;
using Common.Extension;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Drawing;
using Presentation.Implementation.Presentation.Service.Drawing;

namespace TalreRen.Forms.Droid.Implementation.Presentation.Service.Drawing
{
    public class AndroidDrawingDisplaySettingsService : BaseDrawingDisplaySettingsService
    {
        private readonly IDeviceMemoryService _deviceMemoryService;

        public AndroidDrawingDisplaySettingsService(IConstantProvider constantProvider, IStorageService<string, string> storageService, IDeviceMemoryService deviceMemoryService) 
            : base(constantProvider, storageService)
        {
            deviceMemoryService.AssertNotNull(nameof(deviceMemoryService));

            _deviceMemoryService = deviceMemoryService;
        }

        protected override Settings GetSettingsDefaultValue()
        {
            // Blocks the calling thread until the memory query completes, because this override
            // must return synchronously.
            var memoryInfo = _deviceMemoryService.GetMemoryInfoAsync().GetAwaiter().GetResult();
            // Tiers compare TotalDeviceMemory against multiples of 1024. Below 3072 gives
            // low-quality downsampling, from 3072 up to below 4608 (1024 * 4.5, compared as a
            // double) gives medium, and 4608 or more turns downsampling off. For example, 4000
            // falls into the medium tier.
            if (memoryInfo.TotalDeviceMemory < 1024UL * 3)
            {
                return new Settings
                {
                    DownsampleDrawingImage = true,
                    DrawingDownsampleImageTargetSize = ConstantProvider.LowQualityDrawingDownsampleImageTargetSize
                };
            }
            else if (memoryInfo.TotalDeviceMemory < 1024 * 4.5)
            {
                return new Settings
                {
                    DownsampleDrawingImage = true,
                    DrawingDownsampleImageTargetSize = ConstantProvider.MediumQualityDrawingDownsampleImageTargetSize
                };
            }
            else
            {
                // The high-quality target size is still set even though downsampling is off.
                return new Settings
                {
                    DownsampleDrawingImage = false,
                    DrawingDownsampleImageTargetSize = ConstantProvider.HighQualityDrawingDownsampleImageTargetSize
                };
            }
        } 
    }
}
