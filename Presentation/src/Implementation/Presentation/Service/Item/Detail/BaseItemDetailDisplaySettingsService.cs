/*
 * Persists one boolean display setting, whether the plan viewer control loads automatically, as
 * its bool.ToString() text in a string key-value store under a fixed key. Reading falls back to a
 * default chosen by the derived class and writes that default back, so later reads find a stored
 * value. Saving replaces whatever was stored before.
 */
using Common.Contract.Storage;
using Common.Extension;
using Presentation.Contract.Service.Item.Detail;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.Service.Item.Detail
{
    public abstract class BaseItemDetailDisplaySettingsService : IItemDetailDisplaySettingsService
    {
        private const string _autoLoadPlanViewerControlStorageKey = "AutoLoadPlanViewerControlKey";

        private readonly IStorageService<string, string> _storageService;

        /// <summary>
        /// Supplied by each derived class; it is consulted only when no parsable value is stored,
        /// and its result is then persisted.
        /// </summary>
        protected abstract bool GetAutoLoadPlanViewerControlDefaultValue();

        public BaseItemDetailDisplaySettingsService(IStorageService<string, string> storageService)
        {
            storageService.AssertNotNull(nameof(storageService));

            _storageService = storageService;
        }

        public async Task<global::Presentation.Contract.Service.Item.Detail.Settings> GetSettingsAsync()
        {
            bool autoLoadPlanViewerControl;
            // Both conditions must hold. A key that exists but holds text bool.TryParse rejects,
            // such as "yes", is treated like a missing key and overwritten with the default.
            if (await _storageService.ContainsAsync(_autoLoadPlanViewerControlStorageKey) &&
                bool.TryParse(await _storageService.RestoreAsync(_autoLoadPlanViewerControlStorageKey), out bool value))
            {
                autoLoadPlanViewerControl = value;
            }
            else
            {
                autoLoadPlanViewerControl = GetAutoLoadPlanViewerControlDefaultValue();
                await _storageService.SaveAsync(_autoLoadPlanViewerControlStorageKey, autoLoadPlanViewerControl.ToString());
            }

            return new global::Presentation.Contract.Service.Item.Detail.Settings
            {
                AutoLoadPlanViewerControl = autoLoadPlanViewerControl
            };
        }

        public async Task SaveAsync(global::Presentation.Contract.Service.Item.Detail.Settings settings)
        {
            // An existing entry is removed first, so the following SaveAsync writes to a key that
            // is no longer present.
            if (await _storageService.ContainsAsync(_autoLoadPlanViewerControlStorageKey))
            {
                await _storageService.RemoveAsync(_autoLoadPlanViewerControlStorageKey);
            }
            await _storageService.SaveAsync(_autoLoadPlanViewerControlStorageKey, settings.AutoLoadPlanViewerControl.ToString());
        }
    }
}
