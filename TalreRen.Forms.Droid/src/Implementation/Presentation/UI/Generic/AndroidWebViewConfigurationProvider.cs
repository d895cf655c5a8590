/*
 * Supplies WebView settings for Android: the base URL under which bundled web resources are served
 * by the asset loader, a debugging switch taken from a feature flag, and a caching decision that
 * returns true for every URL.
 */
#region

using System.IO;
using Common.Extension;
using Presentation.Contract.Provider;

#endregion

namespace TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic
{
    public class AndroidWebViewConfigurationProvider : IWebViewConfigurationProvider
    {
        private readonly string _resourceServerBaseUrl;
        private readonly IFeatureFlagProvider _featureFlagProvider;

        public AndroidWebViewConfigurationProvider(
            IFeatureFlagProvider featureFlagProvider,
            IWebViewAssetLoaderProvider webViewAssetLoaderProvider)
        {
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            webViewAssetLoaderProvider.AssertNotNull(nameof(webViewAssetLoaderProvider));

            var resourceServerPath = Path.Combine(
                webViewAssetLoaderProvider.AssetLoaderDomain,
                webViewAssetLoaderProvider.AssetLoaderAssetsRouteName,
                webViewAssetLoaderProvider.AssetLoaderResourceRelativePath);
            // The trailing slash makes relative URLs resolve inside the resource folder: new
            // Uri(base, "panoramaViewer/index.html") appends to .../assets/WebResources/, whereas
            // without the slash the WebResources segment would be replaced.
            _resourceServerBaseUrl = $"{resourceServerPath.ToHttpUri()}/";

            _featureFlagProvider = featureFlagProvider;
        }

        public bool IsWebViewDebuggingEnabled => _featureFlagProvider.WebViewDebuggingEnabled;

        public string GetResourceServerBaseUrl()
        {
            return _resourceServerBaseUrl;
        }

        public bool UseCachingForUrl(string url)
        {
            return true;
        }
    }
}
