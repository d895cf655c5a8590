/*
 * Helpers for a native TextView: setting text parsed from HTML, and mapping a Xamarin.Forms
 * LineBreakMode onto ellipsizing, single-line mode and a line limit.
 */
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ReactiveUI;
using TalreRen.Toolkit.XF;
using TalreRen.Toolkit.XF.Extensions;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.App;
using Android.Views.InputMethods;
using Java.Lang;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Extensions.View
{
    public static class TextViewExtensions
    {
        public static Android.Widget.TextView SetTextFromHtmlString(this Android.Widget.TextView textView, string htmlString)
        {
            ISpanned spanned;
            // From Android N the compact HTML mode is used; earlier versions only offer the
            // one-argument FromHtml.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                spanned = Html.FromHtml(htmlString, FromHtmlOptions.ModeCompact);
            }
            else
            {
                spanned = Html.FromHtml(htmlString);
            }
            textView.SetText(spanned, Android.Widget.TextView.BufferType.Spannable);
            // Returns the same TextView so calls can be chained.
            return textView;
        }

        public static void SetLineBreakMode(this Android.Widget.TextView textView, int maxLines, Xamarin.Forms.LineBreakMode lineBreakMode)
        {
            // Single-line mode is turned on only for head and middle truncation; tail truncation
            // and NoWrap cap the text at one line but keep multi-line mode.
            bool isSingleLine = false;
            switch (lineBreakMode)
            {
                case Xamarin.Forms.LineBreakMode.NoWrap:
                    maxLines = 1;
                    textView.Ellipsize = null;
                    break;
                case Xamarin.Forms.LineBreakMode.CharacterWrap:
                case Xamarin.Forms.LineBreakMode.WordWrap:
                    textView.Ellipsize = null;
                    break;
                case Xamarin.Forms.LineBreakMode.HeadTruncation:
                    maxLines = 1;
                    isSingleLine = true;
                    textView.Ellipsize = TextUtils.TruncateAt.Start;
                    break;
                case Xamarin.Forms.LineBreakMode.TailTruncation:
                    maxLines = 1;
                    textView.Ellipsize = TextUtils.TruncateAt.End;
                    break;
                case Xamarin.Forms.LineBreakMode.MiddleTruncation:
                    maxLines = 1;
                    isSingleLine = true;
                    textView.Ellipsize = TextUtils.TruncateAt.Middle;
                    break;
                // Unknown modes keep the current ellipsize setting and the given maxLines, and
                // single-line mode is turned off.
                default:
                    break;
            }
            // Example: TailTruncation with maxLines 3 gives SetSingleLine(false), SetMaxLines(1)
            // and an end ellipsis; SetMaxLines comes last so the chosen count is the one left in
            // effect.
            textView.SetSingleLine(isSingleLine);
            textView.SetMaxLines(maxLines);
        }
    }
}
