/*
 * Adapts a .NET delegate to Android's click-listener interface; deriving from Java.Lang.Object
 * lets the instance be handed to Java views.
 */
using System;
using Android.Views;
using Common.Extension;

namespace TalreRen.Forms.Droid.Helper
{
    public class LambdaOnClickListener : Java.Lang.Object, global::Android.Views.View.IOnClickListener
    {
        private readonly Action<global::Android.Views.View> _handler;

        public LambdaOnClickListener(Action<global::Android.Views.View> handler)
        {
            _handler = handler;
        }

        public void OnClick(global::Android.Views.View v)
        {
            // A null handler turns clicks into no-ops.
            _handler?.Invoke(v);
        }
    }
}
