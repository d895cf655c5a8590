/*
 * Wraps a C# delegate as an Android focus-change listener, passing along the view and its new
 * focus state. A null handler ignores the events.
 */
using System;
using Android.Views;
using Java.Lang;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Helpers
{
    public class LambdaOnFocusChangeListener : Java.Lang.Object, View.IOnFocusChangeListener
    {
        private readonly Action<View, bool> _handler;

        public LambdaOnFocusChangeListener(Action<View, bool> handler)
        {
            _handler = handler;
        }

        public void OnFocusChange(View v, bool hasFocus)
        {
            _handler?.Invoke(v, hasFocus);
        }
    }
}
