// Stands in for Material's Snackbar: the snackbars shown are kept (Shown) with their text, action and colours
// until dismissed; a caller presses the action with PerformAction. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace Google.Android.Material.Snackbar
{
    public partial class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        public static IList<Snackbar> Shown { get; } = new List<Snackbar>();

        private Action<global::Android.Views.View> _action;

        private Snackbar(global::Android.Views.View view, string text, int duration)
        {
            Text = text;
            Duration = duration;
            View = new global::Android.Widget.FrameLayout(view.Context)
            {
                LayoutParameters = new global::Android.Widget.FrameLayout.LayoutParams(global::Android.Views.ViewGroup.LayoutParams.MatchParent, global::Android.Views.ViewGroup.LayoutParams.WrapContent)
            };
        }

        public string Text { get; }

        public int Duration { get; }

        public string ActionText { get; private set; }

        public int BackgroundTint { get; private set; }

        public int TextColor { get; private set; }

        public int ActionTextColor { get; private set; }

        public global::Android.Views.View View { get; }

        public static Snackbar Make(global::Android.Views.View view, string text, int duration) => new Snackbar(view, text, duration);

        public Snackbar SetAction(string text, Action<global::Android.Views.View> clickHandler)
        {
            ActionText = text;
            _action = clickHandler;
            return this;
        }

        public Snackbar SetBackgroundTint(int color)
        {
            BackgroundTint = color;
            return this;
        }

        public Snackbar SetTextColor(int color)
        {
            TextColor = color;
            return this;
        }

        public Snackbar SetActionTextColor(int color)
        {
            ActionTextColor = color;
            return this;
        }

        /// <summary>
        /// Pressing the action leaves the snackbar in Shown, where Material dismisses it after
        /// running the handler.
        /// </summary>
        public void PerformAction() => _action?.Invoke(View);

        public void Show()
        {
            lock (Shown)
            {
                // The snackbar stays in Shown until Dismiss is called, and Duration is never used,
                // where Material dismisses timed snackbars on its own.
                Shown.Add(this);
            }
        }

        public void Dismiss()
        {
            lock (Shown)
            {
                Shown.Remove(this);
            }
        }
    }
}
