// Stands in for Android.Widget.Toast: the toasts shown are kept (Shown) until cancelled; nothing is drawn.
using System.Collections.Generic;
using Android.Content;

namespace Android.Widget
{
    public partial class Toast : Java.Lang.Object
    {
        /// <summary>
        /// The toasts showing now.
        /// </summary>
        public static IList<Toast> Shown { get; } = new List<Toast>();

        private Toast(string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        public string Text { get; }

        public ToastLength Duration { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);

        public void Show()
        {
            lock (Shown)
            {
                Shown.Add(this);
            }
        }

        public void Cancel()
        {
            lock (Shown)
            {
                Shown.Remove(this);
            }
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }
}
