// Stands in for Android.Net.Uri: a parsed URI string (file paths come as file: URIs).
namespace Android.Net
{
    public abstract partial class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => new StringUri(uriString);

        public static Uri FromFile(Java.IO.File file) => new StringUri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        public abstract string Scheme { get; }

        public abstract string Path { get; }

        public virtual string LastPathSegment
        {
            get
            {
                var segments = (Path ?? string.Empty).TrimEnd('/').Split('/');
                var last = segments[segments.Length - 1];
                return last.Length == 0 ? null : System.Uri.UnescapeDataString(last);
            }
        }

        private sealed class StringUri : Uri
        {
            private readonly string _text;

            public StringUri(string text)
            {
                _text = text;
            }

            public override string Scheme
            {
                get
                {
                    var colon = _text.IndexOf(':');
                    return colon > 0 ? _text.Substring(0, colon) : null;
                }
            }

            /// <summary>
            /// Escapes are kept, so a space stays %20, unlike Android's Path, which decodes them; a
            /// string that isn't an absolute URI comes back whole.
            /// </summary>
            public override string Path => System.Uri.TryCreate(_text, System.UriKind.Absolute, out var uri) ? uri.AbsolutePath : _text;

            public override string ToString() => _text;
        }
    }
}
