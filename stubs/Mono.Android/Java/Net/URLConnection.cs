// Stands in for Java.Net.URLConnection's content-type guess from a file name's extension.
using System.Collections.Generic;
using System.IO;

namespace Java.Net
{
    public abstract partial class URLConnection : Java.Lang.Object
    {
        private static readonly Dictionary<string, string> _types = new Dictionary<string, string>
        {
            [".jpg"] = "image/jpeg",
            [".jpeg"] = "image/jpeg",
            [".png"] = "image/png",
            [".gif"] = "image/gif",
            [".webp"] = "image/webp",
            [".heic"] = "image/heic",
            [".heif"] = "image/heif",
            [".mp4"] = "video/mp4",
            [".mov"] = "video/quicktime",
            [".pdf"] = "application/pdf",
            [".txt"] = "text/plain"
        };

        /// <summary>
        /// Only these eleven extensions are known; Android's URLConnection maps far more, so a name
        /// ending in ".mp3" gives null here.
        /// </summary>
        public static string GuessContentTypeFromName(string fname) =>
            _types.TryGetValue(Path.GetExtension(fname ?? string.Empty).ToLowerInvariant(), out var type) ? type : null;
    }
}
