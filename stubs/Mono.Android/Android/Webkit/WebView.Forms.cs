// Stands in for Android.Webkit.WebView: keeps the address or HTML it is given to load, and reports an address loaded
// finished to its client on the main thread a moment later, as Android does once the page has loaded. Nothing is
// loaded or drawn.
using Android.Content;

namespace Android.Webkit
{
    public partial class WebView : Android.Views.ViewGroup
    {
        public WebView(Context context)
            : base(context)
        {
        }

        public string Url { get; private set; }

        public string Data { get; private set; }

        public void LoadUrl(string url)
        {
            Url = url;
            new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(() => WebViewClient?.OnPageFinished(this, url), 50);
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Url = baseUrl;
            Data = data;
        }
    }
}
