/*
 * Defines the URL layout for locally served web content and builds the matching
 * WebViewAssetLoader. Requests to the fixed domain under the assets route are answered from the
 * app's packaged assets. Requests under the public route are answered from files below the file
 * service's root directory.
 */
#region

using ApplicationService.Contract.File;
using Android.Content;
using AndroidX.WebKit;
using Java.IO;

#endregion

namespace TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic
{
    public class WebViewAssetLoaderProvider : IWebViewAssetLoaderProvider
    {
        private const string _assetLoaderAssetsRouteName = "assets";
        private const string _assetLoaderDomain = "appassets.androidplatform.net";
        private const string _assetLoaderInternalFilesRouteName = "public";
        private const string _assetLoaderResourceRelativePath = "WebResources";

        public string AssetLoaderAssetsRouteName => _assetLoaderAssetsRouteName;

        public string AssetLoaderDomain => _assetLoaderDomain;

        public string AssetLoaderInternalFilesRouteName => _assetLoaderInternalFilesRouteName;

        public string AssetLoaderResourceRelativePath => _assetLoaderResourceRelativePath;

        public WebViewAssetLoader GetWebViewAssetLoader(Context context, IFileService fileService)
        {
            // The route constants appear here wrapped in slashes as handler prefixes, and bare in
            // the URLs built by AndroidWebViewConfigurationProvider and
            // CreateLocalTempFileFromStreamAsync, so changing a constant changes both sides.
            return new WebViewAssetLoader.Builder()
                .SetDomain(_assetLoaderDomain)
                .AddPathHandler($"/{_assetLoaderAssetsRouteName}/",
                    new WebViewAssetLoader.AssetsPathHandler(context))
                .AddPathHandler($"/{_assetLoaderInternalFilesRouteName}/",
                    new WebViewAssetLoader.InternalStoragePathHandler(context, new File(fileService.RootDirectory)))
                .Build();
        }
    }
}
