/*
 * Extends Forms' LabelRenderer so an HtmlLabel's native TextView shows HtmlText converted from
 * HTML. The conversion is applied on attach and again when HtmlText, FontSize or Font change.
 */
using System.ComponentModel;
using Android.Content;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Platforms.Droid.Extensions.View;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Renderers
{
    public class AndroidHtmlLabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
    {
        [Preserve(Conditional = true)]
        public AndroidHtmlLabelRenderer(Context context) : base(context)
        { }

        /// <summary>
        /// This is null when the renderer is attached to a plain Label; UpdateHtmlText then does
        /// nothing.
        /// </summary>
        private HtmlLabel HtmlLabel => Element as HtmlLabel;

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            UpdateHtmlText();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // TextColor changes return before reaching the base, so LabelRenderer's own TextColor
            // handling never runs for this control.
            if (e.PropertyName == Label.TextColorProperty.PropertyName)
            {
                return;
            }

            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == HtmlLabel.HtmlTextProperty.PropertyName || e.PropertyName == Label.TextColorProperty.PropertyName || e.PropertyName == Label.FontSizeProperty.PropertyName || e.PropertyName == Label.FontProperty.PropertyName)
            {
                // Runs after the base has applied its changes, so the HTML-derived text is always
                // set last.
                UpdateHtmlText();
            }
        }

        private void UpdateHtmlText()
        {
            // Null, empty or whitespace HtmlText leaves whatever text the base renderer already
            // set.
            if (Control != null && HtmlLabel != null && !string.IsNullOrWhiteSpace(HtmlLabel.HtmlText))
            {
                Control.SetTextFromHtmlString(HtmlLabel.HtmlText);
            }
        }
    }
}
