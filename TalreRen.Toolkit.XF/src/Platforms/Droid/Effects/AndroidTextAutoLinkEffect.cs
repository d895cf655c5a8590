/*
 * Turns email addresses, phone numbers and web addresses in an Android text view into tappable
 * links, driven by the TextAutoLinkEffect on the element. OnAttached finds the TextView, saves its
 * link settings, installs a custom movement method, and runs Linkify on the current text and after
 * every text change. OnDetached disposes that subscription and puts the saved settings back. A tap
 * on a link goes to the effect's click listener first, which can cancel the span's own click. When
 * underlines are turned off, each URLSpan is swapped for a subclass that draws without one.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Text.Util;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using Java.Lang;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    public class AndroidTextAutoLinkEffect : PlatformEffect
    {
        /// <summary>
        /// Saved before the effect changes the view. They are nullable so a missing text view
        /// leaves them empty, and restore then skips them.
        /// </summary>
        private MatchOptions? _originalAutoLinkMask;
        private bool? _originalLinksClickable;
        private IMovementMethod _originalMovementMethod;
        /// <summary>
        /// The text-change subscription; disposing it removes the TextChanged handler.
        /// </summary>
        private System.IDisposable _disposable;

        protected override void OnAttached()
        {
            if (!(Element.Effects.FirstOrDefault(e => e is TextAutoLinkEffect) is TextAutoLinkEffect effect))
                return;

            var control = Control ?? Container;

            // EditText is tested before TextView because it is a TextView subclass. A
            // TextInputLayout is handled through the EditText it holds.
            switch (control)
            {
                case EditText et:
                    SaveTextViewOriginalParameters(et);
                    _disposable = SetupAutoLinkOnTextChange(et, effect);
                    break;
                case TextInputLayout til:
                    var et2 = til.EditText;
                    SaveTextViewOriginalParameters(et2);
                    _disposable = SetupAutoLinkOnTextChange(til.EditText, effect);
                    break;
                case TextView tv:
                    SaveTextViewOriginalParameters(tv);
                    _disposable = SetupAutoLinkOnTextChange(tv, effect);
                    break;
                default:
                    // Any other control makes attaching fail with this exception.
                    throw new System.Exception($"{this.GetType().Name} cannot be attached to view type {control?.GetType().Name}");
            }
        }

        protected override void OnDetached()
        {
            var control = Control ?? Container;

            // The subscription is disposed first, so later text changes cannot relink after the
            // original settings come back.
            _disposable?.Dispose();
            _disposable = null;

            switch (control)
            {
                case EditText et:
                    RestoreTextViewOriginalParameters(et);
                    break;
                case TextInputLayout til:
                    var et2 = til.EditText;
                    RestoreTextViewOriginalParameters(et2);
                    break;
                case TextView tv:
                    RestoreTextViewOriginalParameters(tv);
                    break;
            }
        }

        private void SaveTextViewOriginalParameters(TextView textView)
        {
            _originalAutoLinkMask = textView?.AutoLinkMask;
            _originalLinksClickable = textView?.LinksClickable;
            _originalMovementMethod = textView?.MovementMethod;
        }

        private void RestoreTextViewOriginalParameters(TextView textView)
        {
            if (textView == null)
                return;

            // Only values that were saved are written back. The movement method is always
            // restored, even when the saved one is null.
            if (_originalAutoLinkMask.HasValue)
                textView.AutoLinkMask = _originalAutoLinkMask.Value;
            if (_originalLinksClickable.HasValue)
                textView.LinksClickable = _originalLinksClickable.Value;

            // Drops the custom movement method so taps no longer reach the link listener.
            textView.MovementMethod = _originalMovementMethod;
        }

        /// <summary>
        /// Maps the effect's flags onto Linkify options. Example: Email | Url gives EmailAddresses
        /// | WebUrls. With no supported flag it returns null, which callers treat as nothing to
        /// link.
        /// </summary>
        private static MatchOptions? ConvertToMatchOptions(LinkType linkType)
        {
            MatchOptions? matchOptions = null;

            if (linkType.HasFlag(LinkType.Email))
            {
                matchOptions = matchOptions.HasValue ? matchOptions | MatchOptions.EmailAddresses : MatchOptions.EmailAddresses;
            }

            if (linkType.HasFlag(LinkType.PhoneNumber))
            {
                matchOptions = matchOptions.HasValue ? matchOptions | MatchOptions.PhoneNumbers : MatchOptions.PhoneNumbers;
            }

            if (linkType.HasFlag(LinkType.Url))
            {
                matchOptions = matchOptions.HasValue ? matchOptions | MatchOptions.WebUrls : MatchOptions.WebUrls;
            }

            return matchOptions;
        }

        /// <summary>
        /// The subclass lets StripUnderlines recognise spans it already replaced, so they are not
        /// replaced again.
        /// </summary>
        private class URLSpanNoUnderline : URLSpan
        {
            public URLSpanNoUnderline(string url) : base(url) { }
            public override void UpdateDrawState(TextPaint ds)
            {
                base.UpdateDrawState(ds);
                ds.UnderlineText = false;
            }
        }

        private static System.IDisposable SetupAutoLinkOnTextChange(TextView textView, TextAutoLinkEffect effect)
        {
            // Returns an empty disposable rather than null, so OnDetached can dispose in every
            // case.
            if (!ConvertToMatchOptions(effect.LinkType).HasValue || textView == null)
                return System.Reactive.Disposables.Disposable.Empty;

            var matchOptions = ConvertToMatchOptions(effect.LinkType).Value;

            // Link taps are handled by the custom movement method, not the built-in link handling,
            // so LinksClickable is turned off.
            textView.LinksClickable = false;
            textView.MovementMethod = new LinkifyEditTextMovementMethod(effect.ClickListener);

            Xamarin.Forms.Color xmLinkColor = effect.LinkTextColor;
            // A Default color leaves the view's existing link color unchanged.
            if (xmLinkColor != Xamarin.Forms.Color.Default)
            {
                textView.SetLinkTextColor(xmLinkColor.ToAndroid());
            }

            // StartWith emits the current text so links appear at once on attach. Each emitted
            // value is ignored; it only triggers relinking of the whole view.
            return System.Reactive.Linq.Observable.FromEventPattern<Android.Text.TextChangedEventArgs>(h => textView.TextChanged += h, h => textView.TextChanged -= h)
                .Select(e => e.EventArgs.Text)
                .StartWith(textView.Text as System.Collections.Generic.IEnumerable<char>)
                .Subscribe(_ =>
                {
                    Linkify.AddLinks(textView, matchOptions);
                    if (!effect.UnderlineLink)
                        StripUnderlines(textView);
                });
        }

        private static void StripUnderlines(TextView textView)
        {
            // Spans can only be swapped in place when the displayed text is spannable.
            if (!(textView.TextFormatted is ISpannable spannable))
                return;

            // Spans already replaced are filtered out, so repeated runs after each text change
            // leave them alone.
            var spans = spannable
                .GetSpans(0, spannable.Length(), Java.Lang.Class.FromType(typeof(URLSpan)))
                .Cast<URLSpan>()
                .Where(s => !(s is URLSpanNoUnderline))
                .ToArray();

            if (spans.Length == 0)
                return;

            foreach (var span in spans)
            {
                var start = spannable.GetSpanStart(span);
                var end = spannable.GetSpanEnd(span);
                spannable.RemoveSpan(span);

                var newSpan = new URLSpanNoUnderline(span.URL);
                // The new span covers the same range as the one it replaces and keeps its URL.
                spannable.SetSpan(newSpan, start, end, 0);
            }
        }

        /// <summary>
        /// Extends the arrow-key movement method, so touches that miss a link keep normal cursor
        /// and editing behaviour.
        /// </summary>
        private class LinkifyEditTextMovementMethod : ArrowKeyMovementMethod
        {
            private readonly ILinkClickListener _linkClickListener;
            public LinkifyEditTextMovementMethod(ILinkClickListener linkClickListener)
            {
                _linkClickListener = linkClickListener;
            }

            public override bool OnTouchEvent(TextView widget, ISpannable buffer, MotionEvent e)
            {
                if (widget == null || buffer == null || e == null)
                {
                    return base.OnTouchEvent(widget, buffer, e);
                }

                var action = e.Action;

                if (action == MotionEventActions.Up
                    || action == MotionEventActions.Down)
                {
                    // Converts the touch point to a text offset. Example: x = 50 with 16 px left
                    // padding and no scroll gives 34, which the layout then maps to a line and a
                    // character offset.
                    var x = (int)e.GetX();
                    var y = (int)e.GetY();
                    x -= widget.TotalPaddingLeft;
                    y -= widget.TotalPaddingTop;
                    x += widget.ScrollX;
                    y += widget.ScrollY;

                    var layout = widget.Layout;
                    var line = layout.GetLineForVertical(y);
                    var off = layout.GetOffsetForHorizontal(line, x);

                    Java.Lang.Object[] link = buffer.GetSpans(off, off, Class.FromType(typeof(ClickableSpan)));
                    if (link.Length != 0)
                    {
                        // Checks the offsets just before and after the touched one as well. The
                        // tap counts as on the link only if each checked position also has a
                        // clickable span.
                        var surroundedByLink = true;
                        if (off > 0)
                        {
                            var temp = off - 1;
                            var checkSpan = buffer.GetSpans(temp, temp, Class.FromType(typeof(ClickableSpan)));
                            surroundedByLink &= checkSpan.Length != 0;
                        }
                        if (off < buffer.Length() + 1)
                        {
                            var temp = off + 1;
                            var checkSpan = buffer.GetSpans(temp, temp, Class.FromType(typeof(ClickableSpan)));
                            surroundedByLink &= checkSpan.Length != 0;
                        }

                        if (surroundedByLink)
                        {
                            if (action == MotionEventActions.Up)
                            {
                                // Up fires the click. A listener returning true cancels the span's
                                // own OnClick. Spans that are not URLSpan pass their ToString
                                // result as the url.
                                if(link[0] is ClickableSpan cs)
                                {
                                    var url = cs is URLSpan urlSpanSelf ? urlSpanSelf.URL : cs.ToString();

                                    var shouldCancelDefault = _linkClickListener?.OnLinkClicked(url ?? string.Empty) ?? false;
                                    if (!shouldCancelDefault)
                                    {
                                        cs.OnClick(widget);
                                    }
                                }
                            }
                            else if (action == MotionEventActions.Down)
                            {
                                // Down selects the link's text range, which highlights it while
                                // pressed.
                                var span = link[0];
                                Selection.SetSelection(buffer, buffer.GetSpanStart(span), buffer.GetSpanEnd(span));
                            }

                            // Both Down and Up on a link are consumed, so the base class does not
                            // move the cursor.
                            return true;
                        }
                    }
                }

                // Everything else, including Move events and taps that miss a link, gets the
                // normal arrow-key movement handling.
                return base.OnTouchEvent(widget, buffer, e);
            }
        }
    }
}
