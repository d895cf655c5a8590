/*
 * Drives the form viewer web app through a two-step start. It loads index.html and waits for the
 * message bridge, then navigates to the form-viewer route and waits until the viewer reports
 * ready. Each wait listens for a JavaScript message but falls back to a timer, so a missed event
 * delays start-up rather than stalling it.
 */
using System;
using Common.Contract.Logger;
using Presentation.Contract.Provider;
using System.Threading.Tasks;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.File;
using Android.Content;
using Presentation.UI.Generic.Contract.WebView;
using Android.Webkit;
using Presentation.UI.Generic.Contract.FormViewer;

namespace TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic.FormViewer
{
    /// <summary>
    /// Web view form viewer web view delegate.
    /// </summary>
    public class WebViewFormViewerWebViewDelegate : TalreRenWebViewWebViewDelegate, IFormViewerWebViewDelegate
    {
        public WebViewFormViewerWebViewDelegate(ILogger logger, IWebViewConfigurationProvider webViewConfigurationProvider, IWebViewAssetLoaderProvider webViewAssetLoaderProvider, IFileService fileService, Context context, global::Android.Webkit.WebView webView) : base(logger, webViewConfigurationProvider, webViewAssetLoaderProvider, fileService, context, webView) { }

        /// <summary>
        /// Inits the form viewer web view async.
        /// </summary>
        public async Task InitFormViewerWebViewAsync()
        {
            var viewerBaseUrl = new Uri(ResourceServerBaseUrl, $"index.html");
            await NavigateToAsync(viewerBaseUrl);

            await WaitUntilInitializedAsync();

            // ToTask creates and subscribes this task before the script that posts the message is
            // injected, so the sequence is already listening. Whichever comes first, the message
            // or the first 500 ms interval tick, completes it, and a fallback tick also logs a
            // warning.
            Task<Unit> pageLoadedTask = JsMessages("pageLoadedEventMessage")
                .Select(_ => Unit.Default)
                .Merge(Observable
                    .Interval(TimeSpan.FromMilliseconds(500))
                    .Select(_ => Unit.Default)
                    .Do(_ => Logger.Warn("Page loaded event not fired or missed, continuing..."))
                )
                .FirstAsync()
                .Do(_ => Logger.Debug("Page loaded!"))
                .ToTask();
            await EvaluateJavaScriptAsync("window.addEventListener('load', () => JsHandleMessage(\"pageLoadedEventMessage\"))");

            // Same pattern with a 5-second fallback. It is armed before the ready handler is
            // registered and before the route change that brings up the viewer.
            Task<Unit> formViewerReadyTask = JsMessages("FormViewerReady")
                .Select(_ => Unit.Default)
                .Merge(Observable
                    .Interval(TimeSpan.FromSeconds(5))
                    .Select(_ => Unit.Default)
                    .Do(_ => Logger.Warn("Form viewer 'ready' event not fired or missed, continuing..."))
                )
                .FirstAsync()
                .Do(_ => Logger.Debug("FormViewer ready!"))
                .ToTask();
            await EvaluateJavaScriptAsync("window.talreren.formViewer.on('ready', e => JsHandleMessage(\"FormViewerReady\"))");

            // Wait for page to load first before navigating to form viewer view
            await pageLoadedTask;

            // Navigating to the hash route follows the page-load wait. The ready wait after it
            // completes on the viewer's message or after five seconds.
            var formViewerBaseUrl = new Uri(ResourceServerBaseUrl, $"index.html#/form-viewer");
            await NavigateToAsync(formViewerBaseUrl);

            // Wait for form viewer ready triggered
            await formViewerReadyTask;
        }
    }
}
