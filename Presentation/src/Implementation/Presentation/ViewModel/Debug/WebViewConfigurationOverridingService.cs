/*
 * Supplies the web view configuration either from a wrapped provider or from override settings
 * kept as JSON in string storage. An override takes effect only when the feature flag is on and
 * the stored settings have OverrideWebViewConfiguration set. Otherwise every query is forwarded to
 * the inner provider. Settings are read from storage again on each access, with no caching in
 * memory, so a SaveAsync is seen by the next query. When nothing is stored, default settings are
 * built from the inner provider's current values.
 */
using System;
using System.Threading.Tasks;
using Common.Contract.Storage;
using Common.Extension;
using Newtonsoft.Json;
using Presentation.Contract.Provider;
using Presentation.ViewModel.Debug;

namespace Presentation.Implementation.Presentation.ViewModel.Debug
{
    public class WebViewConfigurationOverridingService : IWebViewConfigurationOverridingService, IWebViewConfigurationProvider
    {
        /// <summary>
        /// The same key is used both for saving and for restoring, so the two stay in step.
        /// </summary>
        private const string _webViewConfigurationOverrideSettingsStorageKey = "WebViewConfigurationOverrideSettings";

        private readonly IFeatureFlagProvider _featureFlagProvider;
        private readonly IWebViewConfigurationProvider _innerProvider;
        private readonly IStorageService<string, string> _storageService;

        public WebViewConfigurationOverridingService(IFeatureFlagProvider featureFlagProvider, IWebViewConfigurationProvider innerProvider, IStorageService<string, string> storageService)
        {
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            innerProvider.AssertNotNull(nameof(innerProvider));
            storageService.AssertNotNull(nameof(storageService));

            _featureFlagProvider = featureFlagProvider;
            _innerProvider = innerProvider;
            _storageService = storageService;
        }

        public bool IsWebViewDebuggingEnabled
        {
            get
            {
                // Because of the short-circuit, storage is not read at all when the feature flag
                // is off. When the flag is on, the settings are read once here for the check and
                // once more for the returned value.
                if (!_featureFlagProvider.WebViewConfigurationOverridingEnabled || !GetSettings().OverrideWebViewConfiguration)
                {
                    return _innerProvider.IsWebViewDebuggingEnabled;
                }

                return GetSettings().IsWebViewDebuggingEnabled;
            }
        }

        public string GetResourceServerBaseUrl()
        {
            if (!_featureFlagProvider.WebViewConfigurationOverridingEnabled || !GetSettings().OverrideWebViewConfiguration)
            {
                return _innerProvider.GetResourceServerBaseUrl();
            }

            return GetSettings().WebViewResourceServerBaseUrl;
        }

        /// <summary>
        /// While the override is active, the stored UseCaching flag applies to every url alike and
        /// the argument plays no part.
        /// </summary>
        public bool UseCachingForUrl(string url)
        {
            if (!_featureFlagProvider.WebViewConfigurationOverridingEnabled || !GetSettings().OverrideWebViewConfiguration)
            {
                return _innerProvider.UseCachingForUrl(url);
            }

            return GetSettings().UseCaching;
        }

        /// <summary>
        /// The task is already complete when it is returned. The storage read inside GetSettings
        /// blocks the calling thread.
        /// </summary>
        public Task<WebViewConfigurationOverrideSettings> GetSettingsAsync()
        {
            return Task.FromResult(GetSettings());
        }

        public async Task SaveAsync(WebViewConfigurationOverrideSettings settings)
        {
            // Saving goes through the mapper, so the stored JSON uses the camelCase names from its
            // JsonProperty attributes.
            var json = JsonConvert.SerializeObject(
                WebViewConfigurationOverrideSettingsJsonMapper.From(settings));

            await _storageService.SaveAsync(_webViewConfigurationOverrideSettingsStorageKey, json);
        }

        /// <summary>
        /// This blocks on RestoreAsync via Result. A null stored value becomes an empty string,
        /// which Json.NET deserializes to null, so ?.ToSettings() yields null and the fallback
        /// applies. The fallback has OverrideWebViewConfiguration set to false and takes UseCaching
        /// from the inner provider's answer for its own base URL.
        /// </summary>
        private WebViewConfigurationOverrideSettings GetSettings()
        {
            return JsonConvert.DeserializeObject<WebViewConfigurationOverrideSettingsJsonMapper>(
                _storageService.RestoreAsync(_webViewConfigurationOverrideSettingsStorageKey).Result ?? String.Empty)
                ?.ToSettings()
                ??
                new WebViewConfigurationOverrideSettings
                {
                    OverrideWebViewConfiguration = false,
                    IsWebViewDebuggingEnabled = _innerProvider.IsWebViewDebuggingEnabled,
                    UseCaching = _innerProvider.UseCachingForUrl(_innerProvider.GetResourceServerBaseUrl()),
                    WebViewResourceServerBaseUrl = _innerProvider.GetResourceServerBaseUrl()
                };
        }

        /// <summary>
        /// This keeps the persisted JSON shape apart from WebViewConfigurationOverrideSettings. A
        /// property added to one needs matching lines in both From and ToSettings.
        /// </summary>
        private class WebViewConfigurationOverrideSettingsJsonMapper
        {
            [JsonProperty("isWebViewDebuggingEnabled")]
            public bool IsWebViewDebuggingEnabled { get; set; }
            [JsonProperty("overrideWebViewConfiguration")]
            public bool OverrideWebViewConfiguration { get; set; }
            [JsonProperty("useCaching")]
            public bool UseCaching { get; set; }
            [JsonProperty("webViewResourceServerBaseUrl")]
            public string WebViewResourceServerBaseUrl { get; set; }

            /// <summary>
            /// This copies all four fields one to one. It is used only when saving.
            /// </summary>
            public static WebViewConfigurationOverrideSettingsJsonMapper From(WebViewConfigurationOverrideSettings settings) => new WebViewConfigurationOverrideSettingsJsonMapper
            {
                IsWebViewDebuggingEnabled = settings.IsWebViewDebuggingEnabled,
                OverrideWebViewConfiguration = settings.OverrideWebViewConfiguration,
                UseCaching = settings.UseCaching,
                WebViewResourceServerBaseUrl = settings.WebViewResourceServerBaseUrl,
            };

            /// <summary>
            /// This is the reverse of From, turning deserialized JSON back into the settings type.
            /// </summary>
            public WebViewConfigurationOverrideSettings ToSettings() => new WebViewConfigurationOverrideSettings
            {
                IsWebViewDebuggingEnabled = IsWebViewDebuggingEnabled,
                OverrideWebViewConfiguration = OverrideWebViewConfiguration,
                UseCaching = UseCaching,
                WebViewResourceServerBaseUrl = WebViewResourceServerBaseUrl
            };
        }
    }
}
