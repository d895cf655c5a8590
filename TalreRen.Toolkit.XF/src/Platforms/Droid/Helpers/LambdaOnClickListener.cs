/*
 * Wraps a C# delegate as an Android click listener. Deriving from Java.Lang.Object lets Java hold
 * it, and a null handler turns clicks into no-ops.
 */
using System;
using Android.Views;
using Java.Lang;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Helpers
{
    public class LambdaOnClickListener : Java.Lang.Object, View.IOnClickListener
    {
        private readonly Action<View> _handler;

        public LambdaOnClickListener(Action<View> handler)
        {
            _handler = handler;
        }

        public void OnClick(View v)
        {
            _handler?.Invoke(v);
        }
    }
}
