using System;
using Android.Views;
using Common.Extension;

namespace TalreRen.Forms.Droid.Helper
{
    /// <summary>
    /// Wraps a delegate as a Java click listener; a null handler turns clicks into no-ops.
    /// </summary>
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
