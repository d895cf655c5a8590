// Stands in for Android.Text.Util.Linkify: the web addresses, e-mail addresses and phone numbers in a text view's
// text become URL spans (http:, mailto:, tel:), as Android finds them.
using System.Text.RegularExpressions;
using Android.Text.Style;
using Android.Widget;

namespace Android.Text.Util
{
    [System.Flags]
    public enum MatchOptions
    {
        WebUrls = 1,
        EmailAddresses = 2,
        PhoneNumbers = 4,
        All = 15
    }

    public static partial class Linkify
    {
        private static readonly Regex EmailAddress = new Regex(@"[\w.+-]+@[\w-]+(\.[\w-]+)+");
        /// <summary>
        /// Without a scheme or www, only the top-level domains listed here are found; Android's
        /// pattern knows far more.
        /// </summary>
        private static readonly Regex WebUrl = new Regex(@"\b((https?://)|(www\.))[^\s]+|\b[\w-]+(\.[\w-]+)*\.(com|org|net|io|co|uk|de)(/[^\s]*)?\b", RegexOptions.IgnoreCase);
        private static readonly Regex PhoneNumber = new Regex(@"\+?\d[\d ()-]{5,}\d");

        /// <summary>
        /// Sets the spans on the view's text (made spannable first); true when it found a link.
        /// </summary>
        public static bool AddLinks(TextView text, MatchOptions mask)
        {
            if (!(text.TextFormatted is ISpannable spannable))
            {
                spannable = new SpannableString(text.Text);
                text.SetText(spannable, TextView.BufferType.Spannable);
            }

            foreach (var span in spannable.GetSpans(0, spannable.Length(), Java.Lang.Class.FromType(typeof(URLSpan))))
            {
                spannable.RemoveSpan(span);
            }

            var content = spannable.ToString();
            var found = false;
            if (mask.HasFlag(MatchOptions.EmailAddresses))
            {
                found |= AddSpans(spannable, content, EmailAddress, "mailto:");
            }

            if (mask.HasFlag(MatchOptions.WebUrls))
            {
                found |= AddSpans(spannable, Regex.Replace(content, EmailAddress.ToString(), m => new string(' ', m.Length)), WebUrl, null);
            }

            // Phone matches are not checked against links already set, so they can overlap a web
            // address; Android drops overlapping links.
            if (mask.HasFlag(MatchOptions.PhoneNumbers))
            {
                found |= AddSpans(spannable, content, PhoneNumber, "tel:");
            }

            return found;
        }

        private static bool AddSpans(ISpannable spannable, string content, Regex pattern, string scheme)
        {
            var matches = pattern.Matches(content);
            foreach (Match match in matches)
            {
                var url = scheme != null ? scheme + match.Value
                    : match.Value.Contains("://") ? match.Value : "http://" + match.Value;
                spannable.SetSpan(new URLSpan(url), match.Index, match.Index + match.Length, SpanTypes.ExclusiveExclusive);
            }

            return matches.Count > 0;
        }
    }
}
