/*
 * Opens the panorama viewer page in a WebView, reusing the bridge, navigation and asset-loading
 * behaviour of WebViewWebViewDelegate.
 */
#region

using Android.Content;
using Android.Webkit;
using ApplicationService.Contract.File;
using Common.Contract.Logger;
using Presentation.Contract.Provider;
using Presentation.UI.Generic.Contract.ImageViewer;
using System;
using System.Threading.Tasks;

#endregion

namespace TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.ImageViewer
{
    public class WebViewPanoramaImageViewerWebViewDelegate : WebViewWebViewDelegate, IPanoramaImageViewerWebViewDelegate
    {
        public WebViewPanoramaImageViewerWebViewDelegate(
            ILogger logger,
            IWebViewConfigurationProvider webViewConfigurationProvider,
            IWebViewAssetLoaderProvider webViewAssetLoaderProvider,
            IFileService fileService,
            Context context,
            WebView webview)
                : base(logger, webViewConfigurationProvider, webViewAssetLoaderProvider, fileService, context, webview)
        {
        }

        public Task InitPanoramaImageViewerWebViewAsync()
        {
            // The page path is resolved against the slash-terminated resource base URL, so it
            // lands under the resource folder; the returned task completes when that exact page
            // reports it has finished loading.
            Uri uri = new Uri(this.ResourceServerBaseUrl, "panoramaViewer/index.html");
            return base.NavigateToAsync(uri);
        }
    }
}
