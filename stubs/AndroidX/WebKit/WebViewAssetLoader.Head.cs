// Stands in for AndroidX.WebKit's WebViewAssetLoader and WebViewClientCompat: the loader answers a URL of its
// domain under a registered path with the file the path handler finds (app assets, or files under a folder).
using System.Collections.Generic;
using Android.Content;

namespace AndroidX.WebKit
{
    public partial class WebViewClientCompat : Android.Webkit.WebViewClient
    {
    }

    public partial class WebViewAssetLoader : Java.Lang.Object
    {
        private readonly string _domain;
        private readonly IList<KeyValuePair<string, IPathHandler>> _pathHandlers;

        private WebViewAssetLoader(string domain, IList<KeyValuePair<string, IPathHandler>> pathHandlers)
        {
            _domain = domain;
            _pathHandlers = pathHandlers;
        }

        /// <summary>
        /// Null when the URL is not of the loader's domain, or no path handler matches or finds it.
        /// </summary>
        public Android.Webkit.WebResourceResponse ShouldInterceptRequest(Android.Net.Uri url)
        {
            var uri = new System.Uri(url.ToString());
            // Only the host is compared here; AndroidX also checks the scheme, requiring https
            // unless http is allowed.
            if (uri.Host != _domain)
            {
                return null;
            }

            foreach (var pathHandler in _pathHandlers)
            {
                if (uri.AbsolutePath.StartsWith(pathHandler.Key))
                {
                    var response = pathHandler.Value.Handle(System.Uri.UnescapeDataString(uri.AbsolutePath.Substring(pathHandler.Key.Length)));
                    if (response != null)
                    {
                        return response;
                    }
                }
            }

            return null;
        }

        public partial interface IPathHandler
        {
            Android.Webkit.WebResourceResponse Handle(string path);
        }

        public partial class Builder : Java.Lang.Object
        {
            private readonly List<KeyValuePair<string, IPathHandler>> _pathHandlers = new List<KeyValuePair<string, IPathHandler>>();
            private string _domain = "appassets.androidplatform.net";

            public Builder SetDomain(string domain)
            {
                _domain = domain;
                return this;
            }

            public Builder AddPathHandler(string path, IPathHandler handler)
            {
                // AndroidX throws unless the path starts and ends with a slash, but here any
                // prefix is taken.
                _pathHandlers.Add(new KeyValuePair<string, IPathHandler>(path, handler));
                return this;
            }

            public WebViewAssetLoader Build() => new WebViewAssetLoader(_domain, _pathHandlers);
        }

        public partial class AssetsPathHandler : Java.Lang.Object, IPathHandler
        {
            private readonly Context _context;

            public AssetsPathHandler(Context context)
            {
                _context = context;
            }

            public Android.Webkit.WebResourceResponse Handle(string path)
            {
                try
                {
                    // AndroidX guesses the MIME type from the file name and answers a missing
                    // asset with an empty response rather than null.
                    return new Android.Webkit.WebResourceResponse(null, null, _context.Assets.Open(path));
                }
                catch (System.IO.IOException)
                {
                    return null;
                }
            }
        }

        public partial class InternalStoragePathHandler : Java.Lang.Object, IPathHandler
        {
            private readonly Java.IO.File _directory;

            public InternalStoragePathHandler(Context context, Java.IO.File directory)
            {
                _directory = directory;
            }

            public Android.Webkit.WebResourceResponse Handle(string path)
            {
                var file = System.IO.Path.Combine(_directory.Path, path);
                return System.IO.File.Exists(file) ? new Android.Webkit.WebResourceResponse(null, null, System.IO.File.OpenRead(file)) : null;
            }
        }
    }
}
