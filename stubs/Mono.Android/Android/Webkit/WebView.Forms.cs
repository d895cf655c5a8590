// Stands in for Android.Webkit.WebView: keeps the address or HTML it is given to load. Nothing is loaded or drawn.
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

        public void LoadUrl(string url) => Url = url;

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Url = baseUrl;
            Data = data;
        }
    }
}
