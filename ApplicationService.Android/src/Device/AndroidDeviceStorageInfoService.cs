/*
 * Reports total and free space of one filesystem in megabytes using Android's StatFs. When no path
 * was given to the constructor, it uses the data directory. The result is computed synchronously
 * and wrapped in a completed task.
 */
using System.Threading.Tasks;
using Android.OS;
using ApplicationService.Contract.Device;

namespace ApplicationService.Android.Device
{
    public class AndroidDeviceStorageInfoService : IDeviceStorageInfoService
    {
        #region Fields

        private readonly string _storagePath;

        #endregion

        #region Constructors

        public AndroidDeviceStorageInfoService(string storagePath = null)
        {
            _storagePath = storagePath;
        }

        public Task<IDeviceStorageInfo> GetStorageInfoAsync()
        {
            var path = new StatFs(_storagePath ?? global::Android.OS.Environment.DataDirectory.Path);

            long block;
            long total;

            // Before API 18 only the int-valued block getters exist. They are widened to long
            // before multiplying so the byte count does not overflow int. Later versions use the
            // long getters.
            if ((int)Build.VERSION.SdkInt < 18)
            {
                block = (long)path.BlockSize * (long)path.AvailableBlocks;
                total = (long)path.BlockSize * (long)path.BlockCount;
            }
            else
            {
                block = path.BlockSizeLong * path.AvailableBlocksLong;
                total = path.BlockSizeLong * path.BlockCountLong;
            }

            // Bytes become MiB by dividing by 1048576 as a float and truncating to ulong, e.g.
            // 3221225472 bytes gives 3072.
            var info = new AndroidDeviceStorageInfo
            {
                TotalDeviceStorageSpace = (ulong)(total / 1048576f),
                FreeDeviceStorageSpace = (ulong)(block / 1048576f),
            };

            return Task.FromResult<IDeviceStorageInfo>(info);
        }

        #endregion

        #region Helper

        private class AndroidDeviceStorageInfo : IDeviceStorageInfo
        {
            #region IDeviceStorageInfo implementation

            public ulong TotalDeviceStorageSpace { get; set; }

            public ulong FreeDeviceStorageSpace { get; set; }

            #endregion
        }

        #endregion
    }
}
