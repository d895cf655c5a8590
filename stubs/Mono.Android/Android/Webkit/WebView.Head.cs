// Stands in for what Android.Webkit's WebView is set up with (settings, clients, script interfaces): nothing is
// loaded or drawn and no script runs; the scripts evaluated are kept, and each gives its callback the value the page
// gives it where a test plays the page, else "null", as Android gives a script with no value.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Android.Content;

namespace Android.Webkit
{
    public partial class WebView
    {
        public static bool WebContentsDebuggingEnabled { get; private set; }

        public WebSettings Settings { get; } = new WebSettings();

        public WebViewClient WebViewClient { get; private set; }

        public WebChromeClient WebChromeClient { get; private set; }

        /// <summary>
        /// The objects scripts reach, by the name they are given.
        /// </summary>
        public IDictionary<string, Java.Lang.Object> JavascriptInterfaces { get; } = new Dictionary<string, Java.Lang.Object>();

        public int InitialScale { get; private set; }

        public static void SetWebContentsDebuggingEnabled(bool enabled) => WebContentsDebuggingEnabled = enabled;

        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;

        public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;

        public void AddJavascriptInterface(Java.Lang.Object @object, string name) => JavascriptInterfaces[name] = @object;

        public void SetInitialScale(int scaleInPercent) => InitialScale = scaleInPercent;

        /// <summary>
        /// The scripts evaluated, in their order.
        /// </summary>
        public ConcurrentQueue<string> EvaluatedScripts { get; } = new ConcurrentQueue<string>();

        /// <summary>
        /// The page, where a test plays it: the value (JSON, as Android gives it) of a script evaluated, or null for a
        /// script with no value.
        /// </summary>
        public Func<string, string> Page { get; set; }

        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            EvaluatedScripts.Enqueue(script);
            resultCallback?.OnReceiveValue(new Java.Lang.String(Page?.Invoke(script) ?? "null"));
        }
    }

    public partial class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }

        public bool BuiltInZoomControls { get; set; }

        public bool DisplayZoomControls { get; set; } = true;

        public bool AllowFileAccess { get; set; }

        public bool AllowContentAccess { get; set; } = true;

        public bool AllowFileAccessFromFileURLs { get; set; }

        public bool AllowUniversalAccessFromFileURLs { get; set; }

        public bool LoadWithOverviewMode { get; set; }

        public CacheModes CacheMode { get; set; }
    }

    public enum CacheModes
    {
        Default = -1,
        NoCache = 2
    }

    public partial class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual bool OnRenderProcessGone(WebView view, RenderProcessGoneDetail detail) => false;

        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) => null;

        [Obsolete("Override shouldInterceptRequest(WebView, WebResourceRequest) instead.")]
        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, string url) => null;
    }

    public abstract partial class RenderProcessGoneDetail : Java.Lang.Object
    {
        public abstract bool DidCrash();

        public abstract int RendererPriorityAtExit();
    }

    public enum RendererPriority
    {
        Waived = 0,
        Bound = 1,
        Important = 2
    }

    public partial interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    public partial class WebResourceResponse : Java.Lang.Object
    {
        public WebResourceResponse(string mimeType, string encoding, System.IO.Stream data)
        {
            MimeType = mimeType;
            Encoding = encoding;
            Data = data;
        }

        public string MimeType { get; set; }

        public string Encoding { get; set; }

        public System.IO.Stream Data { get; set; }
    }

    public partial class WebChromeClient : Java.Lang.Object
    {
        public virtual bool OnConsoleMessage(ConsoleMessage consoleMessage) => false;
    }

    public partial class ConsoleMessage : Java.Lang.Object
    {
        private readonly string _message;
        private readonly string _sourceId;
        private readonly int _lineNumber;
        private readonly MessageLevel _messageLevel;

        public ConsoleMessage(string message, string sourceId, int lineNumber, MessageLevel messageLevel)
        {
            _message = message;
            _sourceId = sourceId;
            _lineNumber = lineNumber;
            _messageLevel = messageLevel;
        }

        public string Message() => _message;

        public string SourceId() => _sourceId;

        public int LineNumber() => _lineNumber;

        public MessageLevel InvokeMessageLevel() => _messageLevel;

        public enum MessageLevel
        {
            Tip,
            Log,
            Warning,
            Error,
            Debug
        }
    }

    public partial interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed partial class JavascriptInterfaceAttribute : Attribute
    {
    }
}
