using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Webkit;
using ApplicationService.Contract.File;
using Common.Contract.Logger;
using Presentation.Contract.Provider;
using Presentation.UI.Generic.Contract.FormTemplateViewer;

namespace TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.FormViewer
{
    /// <summary>
    /// Web view form template viewer web view delegate.
    /// </summary>
    public class WebViewFormTemplateViewerWebViewDelegate : TalreRenWebViewWebViewDelegate, IFormTemplateViewerWebViewDelegate
    {
        /// <summary>
        /// All dependencies go unchanged to the shared web view base delegate.
        /// </summary>
        public WebViewFormTemplateViewerWebViewDelegate(ILogger logger, IWebViewConfigurationProvider webViewConfigurationProvider, IWebViewAssetLoaderProvider webViewAssetLoaderProvider, IFileService fileService, Context context, global::Android.Webkit.WebView webView) : base(logger, webViewConfigurationProvider, webViewAssetLoaderProvider, fileService, context, webView) { }

        /// <summary>
        /// Inits the form template viewer web view async.
        /// </summary>
        public async Task InitFormTemplateViewerWebViewAsync()
        {
            // The hash fragment of index.html under the resource server base selects the template
            // viewer route.
            var baseUrl = new Uri(ResourceServerBaseUrl, $"index.html#/form-template-viewer");
            await NavigateToAsync(baseUrl);

            // Wait until the web message service is initialized
            await WaitUntilInitializedAsync();
        }
    }
}
