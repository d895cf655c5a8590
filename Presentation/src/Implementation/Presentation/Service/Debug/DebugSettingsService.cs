/*
 * Persists two heads-up-display debug flags in a string-keyed string store, writing each bool with
 * bool.ToString and reading it back with bool.TryParse. GetSettingsAsync reads both keys one after
 * the other into a new Settings object. SaveAsync writes them back in the same order, removing any
 * existing entry before saving the new text.
 */
using System;
using System.Threading.Tasks;
using Common.Contract.Storage;
using Common.Extension;
using Presentation.Contract.Service.Debug;

namespace Presentation.Implementation.Presentation.Service.Debug
{
    public class DebugSettingsService : IDebugSettingsService
    {
        private readonly IStorageService<string, string> _storageService;

        private const string _showCPUUsageInHeadUpDisplayStorageKey = "ShowCPUUsageInHeadUpDisplayStorageKey";
        private const string _showMemoryUsageInHeadUpDisplayStorageKey = "ShowMemoryUsageInHeadUpDisplayStorageKey";

        public DebugSettingsService(IStorageService<string, string> storageService)
        {
            storageService.AssertNotNull(nameof(storageService));

            _storageService = storageService;
        }

        public async Task<global::Presentation.Contract.Service.Debug.Settings> GetSettingsAsync()
        {
            var settings = new global::Presentation.Contract.Service.Debug.Settings();

            settings.ShowCPUUsageInHeadUpDisplay = await GetValueFromStorageServiceAsync(_showCPUUsageInHeadUpDisplayStorageKey);
            settings.ShowMemoryUsageInHeadUpDisplay = await GetValueFromStorageServiceAsync(_showMemoryUsageInHeadUpDisplayStorageKey);

            return settings;
        }

        public async Task SaveAsync(global::Presentation.Contract.Service.Debug.Settings settings)
        {
            await SaveAsync(_showCPUUsageInHeadUpDisplayStorageKey, settings.ShowCPUUsageInHeadUpDisplay);
            await SaveAsync(_showMemoryUsageInHeadUpDisplayStorageKey, settings.ShowMemoryUsageInHeadUpDisplay);
        }

        /// <summary>
        /// Returns defaultValue (false unless given) when the key is absent, when the stored text
        /// does not parse as a bool, or when the store throws. For example, a stored "True" yields
        /// true, while "yes" yields the default.
        /// </summary>
        private async Task<bool> GetValueFromStorageServiceAsync(string key, bool defaultValue = false)
        {
            try
            {
                var isEnabled = await _storageService.ContainsAsync(key);
                if (isEnabled)
                {
                    // The same variable now holds whether parsing succeeded, so the parsed value
                    // is returned only after a successful parse.
                    isEnabled = bool.TryParse(await _storageService.RestoreAsync(key), out var isEnabledLocal);
                    if (isEnabled)
                    {
                        return isEnabledLocal;
                    }
                }
            }
            catch
            {
                // ignore
            }

            return defaultValue;
        }

        private async Task SaveAsync(string key, bool value)
        {
            // Removing an existing entry first means the following save does not meet a value
            // already stored under the key.
            if (await _storageService.ContainsAsync(key))
            {
                await _storageService.RemoveAsync(key);
            }

            await _storageService.SaveAsync(key, value.ToString());
        }
    }
}
