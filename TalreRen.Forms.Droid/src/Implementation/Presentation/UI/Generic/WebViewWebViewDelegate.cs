/*
 * Wraps an Android WebView so shared code can navigate, run scripts and exchange messages with the
 * page. The constructor installs three collaborators. A WebViewClient serves local content through
 * the asset loader, injects the JsHandleMessage function after each page load, and reports
 * finished URLs and renderer crashes. A JavaScript interface turns page messages into IJsMessage
 * events, and a chrome client collects console errors. NavigateToAsync and EvaluateJavaScript
 * queue their work onto the UI thread, check the disposed flag there, and report through tasks or
 * callbacks. Page events flow through subjects that do not replay earlier values.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Text;
using System.Threading.Tasks;
using ApplicationService.Android.Extension;
using ApplicationService.Contract.File;
using Android.Webkit;
using Android.Net;
using Android.OS;
using AndroidX.WebKit;
using Common.Contract.Logger;
using Common.Extension;
using Java.Interop;
using Newtonsoft.Json;
using Presentation.Contract.Provider;
using Presentation.UI.Generic.Contract.WebView;
using Debug = System.Diagnostics.Debug;

#endregion

namespace TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic
{
    public class WebViewWebViewDelegate : Java.Lang.Object, IWebViewDelegate
    {
        #region constants

        /// <summary>
        /// Name of the page-global object the bridge is registered under; it must match the
        /// jsBridge receiver in the injected script.
        /// </summary>
        private const string _jsHandlerName = "jsBridge";
        /// <summary>
        /// Exported as the Java-side name of JSBridge.HandleMessage, which is what
        /// jsBridge.JsHandleMessage calls in the page.
        /// </summary>
        protected const string JsHandlerFunctionName = "JsHandleMessage";

        /// <summary>
        /// Injected after every page load, this packs a name and data into JSON for the bridge:
        /// JsHandleMessage("Ready", "x") sends {"Name":"Ready","Data":"x"}, which JSBridge parses
        /// into a JsMessage.
        /// </summary>
        private const string _javascriptMessageHandler =
            "function JsHandleMessage(messageName, data){jsBridge.JsHandleMessage( JSON.stringify({ Name : messageName, Data : data }));}";

        #endregion

        #region fields

        private readonly ILogger _logger;
        private readonly IWebViewConfigurationProvider _webViewConfigurationProvider;
        private readonly IWebViewAssetLoaderProvider _webViewAssetLoaderProvider;
        private readonly IFileService _fileService;
        private readonly Android.Content.Context _context;

        /// <summary>
        /// Set by Dispose and read inside UI-thread actions, so work queued before disposal but run
        /// after it fails with ObjectDisposedException instead of using the cleared WebView.
        /// </summary>
        private bool _isDisposed;
        private global::Android.Webkit.WebView _webView;
        private readonly WebViewAssetLoader _webViewAssetLoader;
        /// <summary>
        /// Fed by JSBridge and filtered by name in JsMessages; like the other two subjects, it only
        /// delivers events to subscribers present at that moment.
        /// </summary>
        private readonly Subject<IJsMessage> _jsMessageSubject;
        private readonly Subject<string> _pageLoadedSubject;
        private readonly Subject<System.Exception> _exceptionSubject;
        private readonly CustomWebChromeClient _chromeClient;

        #endregion

        #region constructors

        public WebViewWebViewDelegate(
            ILogger logger,
            IWebViewConfigurationProvider webViewConfigurationProvider,
            IWebViewAssetLoaderProvider webViewAssetLoaderProvider,
            IFileService fileService,
            Android.Content.Context context,
            Android.Webkit.WebView webView)
        {
            logger.AssertNotNull(nameof(logger));
            webViewConfigurationProvider.AssertNotNull(nameof(webViewConfigurationProvider));
            webViewAssetLoaderProvider.AssertNotNull(nameof(webViewAssetLoaderProvider));
            fileService.AssertNotNull(nameof(fileService));
            context.AssertNotNull(nameof(context));
            webView.AssertNotNull(nameof(webView));

            _context = context;
            _logger = logger;
            _webViewConfigurationProvider = webViewConfigurationProvider;
            _webViewAssetLoaderProvider = webViewAssetLoaderProvider;
            _fileService = fileService;
            _webView = webView;
            _jsMessageSubject = new Subject<IJsMessage>();
            _pageLoadedSubject = new Subject<string>();
            _exceptionSubject = new Subject<System.Exception>();

            _webViewAssetLoader = _webViewAssetLoaderProvider.GetWebViewAssetLoader(context, _fileService);

            var webSettings = _webView.Settings;
            webSettings.JavaScriptEnabled = true;
            webSettings.BuiltInZoomControls = true;
            webSettings.DisplayZoomControls = false;

            webSettings.AllowFileAccess = true;
            webSettings.AllowContentAccess = true;
            // Pages loaded from file URLs may not read other files or other origins; local content
            // reaches the page through the asset loader's intercepted URLs.
            webSettings.AllowFileAccessFromFileURLs = false;
            webSettings.AllowUniversalAccessFromFileURLs = false;


            // The subjects are passed as observers, so finished page loads and renderer crashes
            // surface through _pageLoadedSubject and Exceptions.
            _webView.SetWebViewClient(new CustomWebClient(
                _pageLoadedSubject,
                _exceptionSubject,
                _webViewAssetLoader,
                _javascriptMessageHandler));

            _webView.AddJavascriptInterface(new JSBridge(_jsMessageSubject), _jsHandlerName);
            _chromeClient = new CustomWebChromeClient();
            _webView.SetWebChromeClient(_chromeClient);

            // enable web view debugging via chrome after KITKAT
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
            {
                // This switch is process-wide, so the feature flag affects every WebView in the
                // app, not only this one.
                global::Android.Webkit.WebView.SetWebContentsDebuggingEnabled(
                    _webViewConfigurationProvider.IsWebViewDebuggingEnabled);
            }
        }

        #endregion

        #region public properties

        public IObservable<System.Exception> Exceptions => _exceptionSubject.AsObservable();

        public System.Uri ResourceServerBaseUrl => new System.Uri(_webViewConfigurationProvider.GetResourceServerBaseUrl());

        public global::Android.Webkit.WebView WebView => _webView;

        protected ILogger Logger => _logger;

        #endregion

        #region public functions

        /// <summary>
        /// Combines two tasks: one faults only if the delegate is already disposed when the
        /// UI-thread action runs, and the other completes with the first finished page whose URL
        /// matches. WhenAny plus Unwrap yields whichever ends first, so success comes from the
        /// page-load task. There is no timeout, so if the target never finishes loading, the task
        /// stays pending.
        /// </summary>
        public Task NavigateToAsync(System.Uri uri)
        {
            Logger.Debug($"Navigating to {uri.AbsolutePath}");
            var navigationStartedCompletionSource = new TaskCompletionSource<object>();
            _context.RunOnUiThread(() =>
            {
                if (_isDisposed)
                {
                    navigationStartedCompletionSource.TrySetException(
                        new ObjectDisposedException(GetType().Name));
                    return;
                }

                // The provider decides caching per path; AndroidWebViewConfigurationProvider
                // returns true for every URL, which selects CacheModes.Default.
                _webView.Settings.CacheMode = _webViewConfigurationProvider.UseCachingForUrl(uri.AbsolutePath)
                    ? global::Android.Webkit.CacheModes.Default
                    : global::Android.Webkit.CacheModes.NoCache;

                _webView.LoadUrl(uri.AbsoluteUri);
            });

            // Matching strips trailing slashes and then trailing '#', so a target of
            // .../index.html# completes when .../index.html finishes; finished loads of other URLs
            // are skipped.
            var navigationCompletedCompletionSource = _pageLoadedSubject
                .Where(url => url.TrimEnd('/').TrimEnd('#') == uri.AbsoluteUri.TrimEnd('/').TrimEnd('#'))
                .FirstAsync()
                .ToTask();

            return Task.WhenAny(
                    navigationStartedCompletionSource.Task,
                    navigationCompletedCompletionSource)
                .Unwrap();
        }

        /// <summary>
        /// On the UI thread, this registers a console-error capture, runs the script, and removes
        /// the capture when the WebView reports the result. If any error-level console message
        /// arrived in between, the callback gets null plus an error listing those messages and the
        /// script; otherwise it gets the result string. Any error logged in that window is
        /// attributed to this script, whatever code logged it.
        /// </summary>
        public void EvaluateJavaScript(string jsScript, Action<object, ICallbackError> callback = null)
        {
            _context.RunOnUiThread(() =>
            {
                IReadOnlyList<ConsoleMessage> errorMessages;
                IDisposable? captureErrorMessagesHandle = null;
                try
                {
                    if (_isDisposed)
                    {
                        throw new ObjectDisposedException(GetType().Name);
                    }

                    // Registration comes before evaluation so that errors logged while the script
                    // runs are collected into errorMessages, which the value callback reads later.
                    captureErrorMessagesHandle = _chromeClient.CaptureErrorMessages(out errorMessages);

                    _webView.EvaluateJavascript(
                        jsScript,
                        new ValueCallBack(result =>
                        {
                            // The capture is removed before the list is read, so no further
                            // messages are added while the list is turned into the error.
                            captureErrorMessagesHandle?.Dispose();
                            if (errorMessages?.Any() == true)
                            {
                                // Each console message becomes one inner exception carrying its
                                // source, line number and text.
                                var exception = new AggregateException(errorMessages.Select(m =>
                                {
                                    return new System.Exception(
                                        $"[Source: {m.SourceId()}] [Line: {m.LineNumber()}] {m.Message()}");
                                }));
                                callback?.Invoke(null, ConvertExceptionToCallbackError(exception, jsScript));
                                return;
                            }
                            callback?.Invoke(result, null);
                        }));
                }
                catch (System.Exception ex)
                {
                    // Covers the disposed case and failures while starting the evaluation: the
                    // capture is removed and the error, including the script text, goes to the
                    // callback.
                    captureErrorMessagesHandle?.Dispose();
                    callback?.Invoke(null, ConvertExceptionToCallbackError(ex, jsScript));
                }
            });
        }

        /// <summary>
        /// Adapts the callback form into a task. The result is the unquoted string from
        /// ValueCallBack, so a script returning 'abc' yields abc and 1+1 yields "2"; errors become
        /// a plain Exception carrying the full error description.
        /// </summary>
        public Task<object> EvaluateJavaScriptAsync(string jsScript)
        {
            var tcs = new TaskCompletionSource<object>();

            EvaluateJavaScript(jsScript, (result, err) =>
            {
                if (err != null)
                {
                    tcs.TrySetException(new System.Exception(err.Description));
                }
                else
                {
                    tcs.TrySetResult(result);
                }
            });

            return tcs.Task;
        }

        /// <summary>
        /// Filters the shared message stream by name; null messages are skipped by the
        /// null-conditional check. Messages sent before subscribing are not replayed.
        /// </summary>
        public IObservable<IJsMessage> JsMessages(string eventName)
        {
            return _jsMessageSubject.Where(m => m?.Name == eventName);
        }

        #endregion

        /// <summary>
        /// The flag is set first so that UI-thread actions still queued see the disposal; the
        /// WebView reference is dropped only on a managed dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _isDisposed = true;

            base.Dispose(disposing);

            if (disposing)
            {
                _webView = null;
            }
        }

        #region private functions

        /// <summary>
        /// A null exception yields null; otherwise the description is the exception's full text, a
        /// separator line and the script that was running.
        /// </summary>
        private static ICallbackError? ConvertExceptionToCallbackError(System.Exception exception, string jsScript)
        {
            if (exception == null)
            {
                return null;
            }

            var errSb = new StringBuilder();
            errSb.AppendLine(exception.ToString());
            errSb.AppendLine("While trying to execute: ");
            errSb.Append(jsScript);
            return new CallbackError
            {
                Description = errSb.ToString(),
            };
        }

        #endregion

        /// <summary>
        /// Writes the stream to a temp file under the file service root and maps its path onto the
        /// asset loader's public route. For root R and file R/tmp/a.png, the relative path is
        /// tmp/a.png, which is combined with the domain and the public route and turned into a URI
        /// by ToHttpUri.
        /// </summary>
        public async Task<ILocalTempFile> CreateLocalTempFileFromStreamAsync(Stream stream, Func<string> fileNameFactory = null)
        {
            var tempLocalFile = await _fileService.CreateTempFileFromStreamAsync(stream, fileNameFactory, true);
            var relativeFilePath = tempLocalFile.FilePath.Replace(_fileService.RootDirectory, "").Trim('/');
            var url = Path.Combine(
                _webViewAssetLoaderProvider.AssetLoaderDomain,
                _webViewAssetLoaderProvider.AssetLoaderInternalFilesRouteName,
                relativeFilePath).ToHttpUri();
            var urlAsString = url.ToString();
            // When the resource base URL's host differs from the asset-loader domain, the adapter
            // hands out a data URI with the file contents instead of the asset-loader URL.
            var exposeViaDataURL = this.ResourceServerBaseUrl.Host != _webViewAssetLoaderProvider.AssetLoaderDomain;

            return new LocalTempFileAdapter(tempLocalFile, urlAsString, exposeViaDataURL);
        }

        #region nested classes

        /// <summary>
        /// Serves intercepted requests from the asset loader and reports page loads and renderer
        /// crashes to the delegate's subjects.
        /// </summary>
        private class CustomWebClient : WebViewClientCompat
        {
            private readonly IObserver<string> _pageLoadedObserver;
            private readonly IObserver<System.Exception> _renderingExceptionObserver;
            private readonly WebViewAssetLoader _webViewAssetLoader;
            private readonly string _jsToInjectPageFinished;

            public CustomWebClient(
                IObserver<string> pageLoadedObserver,
                IObserver<System.Exception> renderingExceptionObserver,
                WebViewAssetLoader webViewAssetLoader,
                string jsToInjectPageFinished = null)
            {
                _pageLoadedObserver = pageLoadedObserver;
                _renderingExceptionObserver = renderingExceptionObserver;
                _webViewAssetLoader = webViewAssetLoader;
                _jsToInjectPageFinished = jsToInjectPageFinished;
            }

            /// <summary>
            /// The handler script is submitted before the URL is published, so NavigateToAsync
            /// completes only after JsHandleMessage has been queued for the page.
            /// </summary>
            public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                if (!string.IsNullOrEmpty(_jsToInjectPageFinished))
                {
#pragma warning disable CA1416
                    view.EvaluateJavascript(_jsToInjectPageFinished, null);
#pragma warning restore CA1416
                }

                _pageLoadedObserver.OnNext(url);
            }

            public override bool OnRenderProcessGone(global::Android.Webkit.WebView view, RenderProcessGoneDetail detail)
            {
                _renderingExceptionObserver.OnNext(
                    new global::Presentation.UI.Generic.Contract.WebView.WebViewRenderingException(
                        $"Rendring process is gone [DidCrash: {detail.DidCrash()}] [RendererPriority: {(RendererPriority)detail.RendererPriorityAtExit()}]",
                        new System.Exception()));

                // Returning true tells Android the app has handled the lost renderer, so the
                // process is not terminated; the loss is reported through Exceptions instead.
                return true;
            }

            /// <summary>
            /// Returns the asset loader's response for local URLs and null for all others, which
            /// lets the WebView load those normally. Matched responses whose URL ends in .js get
            /// the MIME type text/javascript; a URL with a query, such as a.js?v=1, keeps the
            /// loader's type.
            /// </summary>
            public override Android.Webkit.WebResourceResponse? ShouldInterceptRequest(global::Android.Webkit.WebView view, IWebResourceRequest request)
            {
                var url = request.Url.ToString();
                var assetLoaderResourceResponse = _webViewAssetLoader.ShouldInterceptRequest(request.Url);
                if (assetLoaderResourceResponse is not null && url.EndsWith(".js"))
                {
                    assetLoaderResourceResponse.MimeType = "text/javascript";
                }

                return assetLoaderResourceResponse;
            }

            [Obsolete("Override shouldInterceptRequest(WebView, WebResourceRequest) instead.")]
            public override Android.Webkit.WebResourceResponse? ShouldInterceptRequest(global::Android.Webkit.WebView view, string url)
            {
                var assetLoaderResourceResponse = _webViewAssetLoader.ShouldInterceptRequest(Android.Net.Uri.Parse(url));
                if (assetLoaderResourceResponse is not null && url.EndsWith(".js"))
                {
                    assetLoaderResourceResponse.MimeType = "text/javascript";
                }

                return assetLoaderResourceResponse;
            }
        }

        private class CustomWebChromeClient : global::Android.Webkit.WebChromeClient
        {
            private readonly IList<IObserver<ConsoleMessage>> _consoleMessageObservers;

            public CustomWebChromeClient()
            {
                _consoleMessageObservers = new List<IObserver<ConsoleMessage>>();
            }

            public override bool OnConsoleMessage(ConsoleMessage consoleMessage)
            {
                if (consoleMessage.InvokeMessageLevel() == global::Android.Webkit.ConsoleMessage.MessageLevel.Error)
                {
                    foreach (var observer in _consoleMessageObservers)
                    {
                        observer.OnNext(consoleMessage);
                    }
                }

                return base.OnConsoleMessage(consoleMessage);
            }

            /// <summary>
            /// Hands out a list that fills as error messages arrive; disposing the returned handle
            /// unregisters the observer, after which the list stops growing.
            /// </summary>
            public IDisposable CaptureErrorMessages(out IReadOnlyList<ConsoleMessage> messages)
            {
                var m = new List<ConsoleMessage>();
                messages = m;
                var observer = Observer.Create<ConsoleMessage>(message =>
                {
                    m.Add(message);
                });
                _consoleMessageObservers.Add(observer);

                return System.Reactive.Disposables.Disposable.Create(() =>
                {
                    _consoleMessageObservers.Remove(observer);
                });
            }
        }

        public class JSBridge : Java.Lang.Object
        {
            private readonly IObserver<IJsMessage> _jsMessageObserver;

            public JSBridge(IObserver<IJsMessage> jsMessageObserver)
            {
                jsMessageObserver.AssertNotNull(nameof(jsMessageObserver));
                _jsMessageObserver = jsMessageObserver;
            }

            /// <summary>
            /// JavascriptInterface exposes the method to page script under the exported name; the
            /// WebView calls it on a background thread, not the UI thread, so message subscribers
            /// run there too.
            /// </summary>
            [Export(JsHandlerFunctionName)]
            [JavascriptInterface]
            public void HandleMessage(string data)
            {
                if (string.IsNullOrEmpty(data))
                {
                    // This should not occure in correct case. Check JS logic.
                    return;
                }

                // Malformed JSON throws from DeserializeObject; the JSON literal null yields null
                // and is dropped below.
                var jsMessage = JsonConvert.DeserializeObject<JsMessage>(data);
                if (jsMessage == null)
                {
                    // This should not occure. Check JS logic - all message should come JSON_STRINGIFYED.
                    return;
                }

                _jsMessageObserver.OnNext(jsMessage);
            }
        }

        private class ValueCallBack : Java.Lang.Object, IValueCallback
        {
            private readonly Action<string> _callback;

            public ValueCallBack(Action<string> callback)
            {
                _callback = callback;
            }

            #region IValueCallback implementation

            /// <summary>
            /// The WebView delivers script results JSON-encoded, so string results arrive quoted
            /// and are unquoted here; other values are passed on through ToString.
            /// </summary>
            public void OnReceiveValue(global::Java.Lang.Object value)
            {
                if (value is global::Java.Lang.String castedValue)
                {
                    _callback?.Invoke(StripQuotes(castedValue));
                }
                else
                {
                    _callback?.Invoke(value.ToString());
                }
            }

            #endregion

            /// <summary>
            /// Removes one pair of outer quotes only, so the text "abc" with its quotes becomes
            /// abc, while 42 or a single quote character is returned unchanged; escapes inside are
            /// kept.
            /// </summary>
            private string StripQuotes(global::Java.Lang.String result)
            {
                if (result == null)
                {
                    return null;
                }

                var tmp = new string(result.ToCharArray());
                if (tmp.Length >= 2 && tmp[0] == '"' && tmp[tmp.Length - 1] == '"')
                {
                    return tmp.Substring(1, tmp.Length - 2);
                }

                return tmp;
            }
        }

        private class JsMessage : IJsMessage
        {
            [JsonProperty]
            public string Name { get; set; }

            [JsonProperty]
            public string Data { get; set; }
        }

        private class CallbackError : ICallbackError
        {
            public string Description { get; set; }
        }

        /// <summary>
        /// Exposes a temp file either by its asset-loader URL or, when built with exposeAsDataURL,
        /// by a data URI; disposing the adapter disposes the temp file.
        /// </summary>
        private class LocalTempFileAdapter : ILocalTempFile
        {
            private readonly global::ApplicationService.Contract.File.ITempFile _tempFile;
            private readonly string _url;
            private readonly bool _exposeAsDataURL;

            public LocalTempFileAdapter(
                global::ApplicationService.Contract.File.ITempFile tempFile,
                string url,
                bool exposeAsDataURL = false)
            {
                _tempFile = tempFile;
                _url = url;
                _exposeAsDataURL = exposeAsDataURL;
            }

            public string Url
            {
                get
                {
                    if (!_exposeAsDataURL)
                    {
                        return _url;
                    }

                    // In data-URI mode, each read of Url reopens and reads the whole file, and the
                    // extension of the stored URL is passed to ToDataUri.
                    using var stream = File.OpenRead(this.LocalFilePath);
                    var bytes = stream.ToByteArray();
                    return bytes.ToDataUri(Path.GetExtension(_url));
                }
            }

            public string LocalFilePath => _tempFile.FilePath;

            public void Dispose()
            {
                _tempFile.Dispose();
            }
        }

        #endregion
    }
}
