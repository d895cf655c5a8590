using System;
using Android.Views;
using ApplicationService.Android.Helper;

namespace TalreRen.Forms.Droid.Helper
{
    /// <summary>
    /// View.IOnScrollChangedListener cannot be implemented as lambda expression due to Java bring a union type.
    /// </summary>
    public class LambdaViewTreeObserverOnScrollChangedListener : Java.Lang.Object, ViewTreeObserver.IOnScrollChangedListener
    {
        private readonly Action _onScrollChangedHandler;

        /// <summary>
        /// A null handler is accepted, and scroll changes are then ignored.
        /// </summary>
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
