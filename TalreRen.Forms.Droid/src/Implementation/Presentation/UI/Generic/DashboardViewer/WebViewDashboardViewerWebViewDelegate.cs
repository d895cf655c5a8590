using System;
using System.Threading.Tasks;
using Android.Content;
using ApplicationService.Contract.File;
using Common.Contract.Logger;
using Presentation.Contract.Provider;
using Presentation.UI.Generic.Contract.DashboardViewer;

namespace TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.DashboardViewer
{
    /// <summary>
    /// Web view dashboard viewer web view delegate.
    /// </summary>
    public class WebViewDashboardViewerWebViewDelegate : TalreRenWebViewWebViewDelegate, IDashboardViewerWebViewDelegate
    {
        public WebViewDashboardViewerWebViewDelegate(ILogger logger, IWebViewConfigurationProvider webViewConfigurationProvider, IWebViewAssetLoaderProvider webViewAssetLoaderProvider, IFileService fileService, Context context, global::Android.Webkit.WebView webView) : base(logger, webViewConfigurationProvider, webViewAssetLoaderProvider, fileService, context, webView) { }

        /// <summary>
        /// Inits the dashboard viewer web view async.
        /// </summary>
        public async Task InitDashboardViewerWebViewAsync()
        {
            var baseUrl = new Uri(ResourceServerBaseUrl, $"index.html#/dashboard");
            // Navigation comes before the wait, so initialisation is awaited on the dashboard page
            // itself.
            await NavigateToAsync(baseUrl);

            // Wait until the web message service is initialized
            await WaitUntilInitializedAsync();
        }

        /// <summary>
        /// Sets the zoom scale of the webview.
        /// </summary>
        public void SetZoomScale(float zoomScale)
        {
            // Overview mode is switched off and back on before the initial scale is set. Keep this
            // order.
            WebView.Settings.LoadWithOverviewMode = false;
            WebView.Settings.LoadWithOverviewMode = true;
            // SetInitialScale takes a percentage, so a zoomScale of 1.5 becomes 150. Fractions are
            // truncated.
            WebView.SetInitialScale((int)(zoomScale * 100));
        }
    }
}
