/*
 * Stores three boolean camera preferences as text in a string-keyed storage service and reads them
 * back as a Settings object. GetSettingsAsync reads the keys one after another and treats a
 * missing key, text that bool.TryParse rejects, or an exception from storage as false. SaveAsync
 * writes the three flags in a fixed order, replacing any stored entry with the bool's text.
 */
using System.Threading.Tasks;
using Common.Contract.Storage;
using Common.Extension;
using Presentation.Contract.Service.Media;

namespace Presentation.Implementation.Presentation.Service.Media
{
    public class CameraSettingsService : ICameraSettingsService
    {
        private const string _useInAppCameraServiceStorageKey = "UseInAppCameraServiceStorageKey";
        private const string _saveImageToAlbumStorageKey = "SaveImageToAlbumStorageKey";
        private const string _saveVideoToAlbumStorageKey = "SaveVideoToAlbumStorageKeyStorageKey";

        private readonly IStorageService<string, string> _storageService;

        public CameraSettingsService(IStorageService<string, string> storageService)
        {
            storageService.AssertNotNull(nameof(storageService));

            _storageService = storageService;
        }

        public async Task<global::Presentation.Contract.Service.Media.Settings> GetSettingsAsync()
        {
            var settings = new global::Presentation.Contract.Service.Media.Settings()
            {
                UseInAppCameraService = await GetValueFromStorageServiceAsync(_useInAppCameraServiceStorageKey),
                SavePhotoToAlbum = await GetValueFromStorageServiceAsync(_saveImageToAlbumStorageKey),
                SaveVideoToAlbum = await GetValueFromStorageServiceAsync(_saveVideoToAlbumStorageKey)
            };

            return settings;
        }

        /// <summary>
        /// Write failures are not caught here, so an exception on one key propagates and leaves the
        /// keys after it unwritten.
        /// </summary>
        public async Task SaveAsync(global::Presentation.Contract.Service.Media.Settings settings)
        {
            await SaveAsync(_useInAppCameraServiceStorageKey, settings.UseInAppCameraService);
            await SaveAsync(_saveImageToAlbumStorageKey, settings.SavePhotoToAlbum);
            await SaveAsync(_saveVideoToAlbumStorageKey, settings.SaveVideoToAlbum);
        }

        /// <summary>
        /// Returns the stored value only when the key exists and its text parses. Example: stored
        /// "True" gives true, while stored "yes" fails TryParse and gives defaultValue, which is
        /// false unless a caller passes otherwise.
        /// </summary>
        private async Task<bool> GetValueFromStorageServiceAsync(string key, bool defaultValue = false)
        {
            // result stays false when the key is absent, so the method falls through to
            // defaultValue instead of returning the unset value.
            var result = false;
            var value = false;

            try
            {
                if (await _storageService.ContainsAsync(key))
                {
                    result = bool.TryParse(await _storageService.RestoreAsync(key), out value);
                }

                if (result)
                {
                    return value;
                }
            }
            catch
            {
                //Swallow
            }

            return defaultValue;
        }
        /// <summary>
        /// Any existing entry is removed before saving. The value is written as bool.ToString(),
        /// "True" or "False", which bool.TryParse reads back in GetValueFromStorageServiceAsync.
        /// </summary>
        private async Task SaveAsync(string key, bool value)
        {
            if (await _storageService.ContainsAsync(key))
            {
                await _storageService.RemoveAsync(key);
            }

            await _storageService.SaveAsync(key, value.ToString());
        }
    }
}
