/*
 * Wraps a parameterless C# delegate as a ViewTreeObserver scroll-changed listener. The callback
 * gets no view or offsets, so the handler must read any scroll position itself. A null handler
 * does nothing.
 */
using System;
using Android.Views;
using Java.Lang;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Helpers
{
    public class LambdaViewTreeObserverOnScrollChangedListener : Java.Lang.Object, ViewTreeObserver.IOnScrollChangedListener
    {
        private readonly Action _onScrollChangedHandler;

        public LambdaViewTreeObserverOnScrollChangedListener(Action onScrollChangedHandler)
        {
            _onScrollChangedHandler = onScrollChangedHandler;
        }

        public void OnScrollChanged()
        {
            _onScrollChangedHandler?.Invoke();
        }
    }
}
