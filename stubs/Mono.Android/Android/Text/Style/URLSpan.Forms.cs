// Stands in for Android.Text.Style's ClickableSpan and URLSpan: a link in a text; clicking a URL span starts the
// activity that views its address.
using Android.Content;

namespace Android.Text.Style
{
    public abstract partial class ClickableSpan : Java.Lang.Object
    {
        public abstract void OnClick(Android.Views.View widget);

        public virtual void UpdateDrawState(TextPaint ds) => ds.UnderlineText = true;
    }

    public partial class URLSpan : ClickableSpan
    {
        public URLSpan(string url)
        {
            URL = url;
        }

        public string URL { get; }

        public override void OnClick(Android.Views.View widget) =>
            widget.Context.StartActivity(new Intent(Intent.ActionView).SetData(Android.Net.Uri.Parse(URL)));
    }
}
