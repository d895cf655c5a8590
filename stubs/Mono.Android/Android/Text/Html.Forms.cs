// Stands in for Android.Text's Html and TextUtils: HTML read as the text it shows (tags dropped, line
// breaks kept, entities decoded); no styling is kept.
using System.Net;
using System.Text.RegularExpressions;
using Java.Lang;

namespace Android.Text
{
    public static partial class Html
    {
        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);

        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            var text = Regex.Replace(source ?? string.Empty, @"<\s*br\s*/?\s*>|</\s*(p|div|li|h[1-6])\s*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            return new SpannableString(WebUtility.HtmlDecode(text).Trim('\n'));
        }
    }

    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
        ModeCompact = 63
    }

    public static partial class TextUtils
    {
        /// <summary>
        /// Where a text too long for its lines is cut (a Java enum: one object a value).
        /// </summary>
        public sealed partial class TruncateAt : Object
        {
            private readonly string _name;

            private TruncateAt(string name)
            {
                _name = name;
            }

            public static TruncateAt Start { get; } = new TruncateAt("START");

            public static TruncateAt Middle { get; } = new TruncateAt("MIDDLE");

            public static TruncateAt End { get; } = new TruncateAt("END");

            public static TruncateAt Marquee { get; } = new TruncateAt("MARQUEE");

            public override string ToString() => _name;
        }
    }
}
