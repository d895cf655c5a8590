/*
 * Describes what the web view needs to serve local content: a domain, route names for assets and
 * internal files, a resource path, and a factory for the asset loader.
 */
using Android.Content;
using AndroidX.WebKit;
using ApplicationService.Contract.File;

namespace TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic
{
    public interface IWebViewAssetLoaderProvider
    {
        string AssetLoaderAssetsRouteName { get; }
        string AssetLoaderDomain { get; }
        string AssetLoaderInternalFilesRouteName { get; }
        string AssetLoaderResourceRelativePath { get; }
        WebViewAssetLoader GetWebViewAssetLoader(Context context, IFileService fileService);
    }
}
