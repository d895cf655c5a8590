// Stands in for Android.Text.Html.FromHtml with the flags Xamarin names FromHtml.
namespace Android.Text
{
    public static partial class Html
    {
        public static ISpanned FromHtml(string source, FromHtml flags) => FromHtml(source, (FromHtmlOptions)(int)flags);
    }

    public enum FromHtml
    {
        ModeLegacy = 0,
        ModeCompact = 63
    }
}
