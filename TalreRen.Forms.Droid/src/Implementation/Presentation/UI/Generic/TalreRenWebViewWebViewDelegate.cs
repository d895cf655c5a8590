/*
 * Adds an initialization signal to the generic WebView delegate: a task that completes once the
 * page sends its first TalreRenWrapperInitialized message through the JavaScript bridge.
 */
#region

using System;
using Android.Content;
using Android.Webkit;
using ApplicationService.Contract.File;
using Common.Contract.Logger;
using Presentation.UI.Generic.Contract.WebView;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Presentation.Contract.Provider;

#endregion

namespace TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic
{
    public class TalreRenWebViewWebViewDelegate : WebViewWebViewDelegate
    {
        private const string _talreRenWrapperInitializedEventName = "TalreRenWrapperInitialized";
        private readonly TaskCompletionSource<object> _talreRenWrapperInitializedTaskCompletionSource;

        public TalreRenWebViewWebViewDelegate(
            ILogger logger,
            IWebViewConfigurationProvider webViewConfigurationProvider,
            IWebViewAssetLoaderProvider webViewAssetLoaderProvider,
            IFileService fileService,
            Context context,
            WebView webView)
            : base(logger, webViewConfigurationProvider, webViewAssetLoaderProvider, fileService, context, webView)
        {
            _talreRenWrapperInitializedTaskCompletionSource = new TaskCompletionSource<object>();
            // Subscribing in the constructor catches the message even if it arrives before anyone
            // calls WaitUntilInitializedAsync, because the message subject does not replay;
            // Take(1) ends the subscription after the first match.
            JsMessages(_talreRenWrapperInitializedEventName).Take(1).Subscribe(
                _ => _talreRenWrapperInitializedTaskCompletionSource.TrySetResult(null));
        }

        /// <summary>
        /// Every caller gets the same task, and it stays pending until the message arrives.
        /// </summary>
        public Task WaitUntilInitializedAsync()
        {
            return _talreRenWrapperInitializedTaskCompletionSource.Task;
        }
    }
}
