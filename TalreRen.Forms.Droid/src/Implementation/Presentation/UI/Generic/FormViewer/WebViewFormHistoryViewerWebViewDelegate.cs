using System.Threading.Tasks;
using Android.Content;
using ApplicationService.Contract.File;
using Common.Contract.Logger;
using Presentation.Contract.Provider;
using Presentation.UI.Generic.Contract.FormViewer;

namespace TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.FormViewer
{
    /// <summary>
    /// Web view form history viewer web view delegate.
    /// </summary>
    public class WebViewFormHistoryViewerWebViewDelegate : WebViewFormViewerWebViewDelegate, IFormHistoryViewerWebViewDelegate
    {
        /// <summary>
        /// Adds no behaviour of its own. It reuses the form viewer initialisation, including both
        /// fallback timeouts.
        /// </summary>
        public WebViewFormHistoryViewerWebViewDelegate(ILogger logger, IWebViewConfigurationProvider webViewConfigurationProvider, IWebViewAssetLoaderProvider webViewAssetLoaderProvider, IFileService fileService, Context context, global::Android.Webkit.WebView webView) : base(logger, webViewConfigurationProvider, webViewAssetLoaderProvider, fileService, context, webView) { }


        /// <summary>
        /// Inits the form history viewer web view async.
        /// </summary>
        public Task InitFormHistoryViewerWebViewAsync() => InitFormViewerWebViewAsync();
    }
}
