using Android.Content;
using Android.Webkit;
using ApplicationService.Contract.File;
using Common.Contract.Logger;
using Presentation.Contract.Provider;
using Presentation.UI.Generic.Contract.FormViewer;
using System.Threading.Tasks;

namespace TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.FormViewer
{
    /// <summary>
    /// Web view form auto fill editor web view delegate.
    /// </summary>
    public class WebViewFormAutoFillEditorWebViewDelegate : WebViewFormViewerWebViewDelegate, IFormAutoFillEditorWebViewDelegate
    {
        /// <summary>
        /// Adds no behaviour of its own. Initialisation is the form viewer sequence, so changes to
        /// that sequence apply here as well.
        /// </summary>
        public WebViewFormAutoFillEditorWebViewDelegate(ILogger logger, IWebViewConfigurationProvider webViewConfigurationProvider, IWebViewAssetLoaderProvider webViewAssetLoaderProvider, IFileService fileService, Context context, global::Android.Webkit.WebView webView) : base(logger, webViewConfigurationProvider, webViewAssetLoaderProvider, fileService, context, webView) { }

        /// <summary>
        /// Inits the auto fill form viewer web view async.
        /// </summary>
        public Task InitFormAutoFillEditorWebViewAsync() => InitFormViewerWebViewAsync();
    }
}
