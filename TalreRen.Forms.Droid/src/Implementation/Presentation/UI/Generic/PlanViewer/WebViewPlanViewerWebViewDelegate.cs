using System;
using System.Threading.Tasks;
using Android.Content;
using ApplicationService.Contract.File;
using Common.Contract.Logger;
using Presentation.Contract.Provider;
using Presentation.UI.Generic.Contract.PlanViewer;

namespace TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.PlanViewer
{
    /// <summary>
    /// Web view plan viewer web view delegate.
    /// </summary>
    public class WebViewPlanViewerWebViewDelegate : TalreRenWebViewWebViewDelegate, IPlanViewerWebViewDelegate
    {
        public WebViewPlanViewerWebViewDelegate(ILogger logger, IWebViewConfigurationProvider webViewConfigurationProvider, IWebViewAssetLoaderProvider webViewAssetLoaderProvider, IFileService fileService, Context context, global::Android.Webkit.WebView webView) : base(logger, webViewConfigurationProvider, webViewAssetLoaderProvider, fileService, context, webView) { }

        /// <summary>
        /// Inits the plan viewer web view async.
        /// </summary>
        public async Task InitPlanViewerWebViewAsync()
        {
            // The hash fragment selects the plan viewer route. Initialisation is awaited only
            // after navigation has started.
            var baseUrl = new Uri(ResourceServerBaseUrl, $"index.html#/plan-viewer");
            await NavigateToAsync(baseUrl);

            // Wait until the web message service is initialized
            await WaitUntilInitializedAsync();
        }
    }
}
