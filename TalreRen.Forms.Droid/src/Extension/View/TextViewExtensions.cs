/*
 * Fills an Android TextView from an HTML string and maps Xamarin.Forms line-break modes onto the
 * TextView's ellipsize, single-line and max-lines settings. SetTextFromHtmlString returns the same
 * view, so calls can be chained.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common.Extension;
using Java.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

namespace TalreRen.Forms.Droid.Extension.View
{
    public static class TextViewExtensions
    {
        //-----------------------------------------------
        // TextView methods
        //-----------------------------------------------

        public static TextView SetTextFromHtmlString(this TextView textView, string htmlString)
        {
            textView.AssertNotNull(nameof(textView));
            htmlString.AssertNotNull(nameof(htmlString));

            // Convert
            Android.Text.ISpanned spannedStringAvailable;
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'FromHtml(string, FromHtmlOptions)' is unsupported on: 'android' 23.0 and before
            // On API 24 and later, the overload that takes flags is used in compact mode. Older
            // versions only offer the one-argument FromHtml.
            spannedStringAvailable = (int)Build.VERSION.SdkInt >= 24 ?
                Android.Text.Html.FromHtml(htmlString, Android.Text.FromHtml.ModeCompact) : Android.Text.Html.FromHtml(htmlString);
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'FromHtml(string, FromHtmlOptions)' is unsupported on: 'android' 23.0 and before

            // Display
            textView.SetText(spannedStringAvailable, TextView.BufferType.Spannable);
            return textView;
        }

        /// <summary>
        /// For word wrap, character wrap and any mode not listed, maxLines is used as given. NoWrap
        /// and every truncation mode force it to 1. Modes not listed also leave Ellipsize as it
        /// was.
        /// </summary>
        public static void SetLineBreakMode(this TextView textView, int maxLines, LineBreakMode lineBreakMode)
        {
            // Only head and middle truncation turn single-line mode on. Tail truncation and NoWrap
            // stay multi-line, capped at one line.
            bool singleLine = false;

            switch (lineBreakMode)
            {
                case LineBreakMode.NoWrap:
                    maxLines = 1;
                    textView.Ellipsize = null;
                    break;

                case LineBreakMode.WordWrap:
                    textView.Ellipsize = null;
                    break;

                // CharacterWrap is treated exactly like WordWrap. No per-character breaking is
                // set.
                case LineBreakMode.CharacterWrap:
                    textView.Ellipsize = null;
                    break;

                case LineBreakMode.HeadTruncation:
                    maxLines = 1;
                    singleLine = true;
                    textView.Ellipsize = Android.Text.TextUtils.TruncateAt.Start;
                    break;

                case LineBreakMode.TailTruncation:
                    maxLines = 1;
                    textView.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                    break;

                case LineBreakMode.MiddleTruncation:
                    maxLines = 1;
                    singleLine = true;
                    textView.Ellipsize = Android.Text.TextUtils.TruncateAt.Middle;
                    break;
            }

            // Order matters: SetSingleLine(false) resets the line limit to unlimited, so
            // SetMaxLines must come after it. For example, WordWrap with maxLines 3 first becomes
            // unlimited, then 3 again.
            textView.SetSingleLine(singleLine);
            textView.SetMaxLines(maxLines);
        }
    }
}
