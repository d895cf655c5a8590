/*
 * Lets several focus-change listeners share a view's single UnmanagedOnFocusChangeListener slot. A
 * lone listener is stored directly; adding a second wraps both in a
 * CompositeOnFocusChangeListener, and later adds and removes go through that composite.
 */
using Android.Views;
using TalreRen.Toolkit.XF.Platforms.Droid.Helpers;
using TalreRen.Toolkit.XF.Platforms.Droid.Views;


namespace TalreRen.Toolkit.XF.Platforms.Droid.Extensions
{
    public static class IViewWithUnmanagedOnFocusChangeListenerExtensions
    {
        public static void AddOnFocusChangeListener(this IViewWithUnmanagedOnFocusChangeListener view, global::Android.Views.View.IOnFocusChangeListener onFocusChangeListener)
        {
            // Already a composite: the listener is appended unless it is already in its list.
            if(view.UnmanagedOnFocusChangeListener is CompositeOnFocusChangeListener compositeOnFocusChangeListener)
            {
                if(!compositeOnFocusChangeListener.OnFocusChangeListeners.Contains(onFocusChangeListener))
                {
                    compositeOnFocusChangeListener.OnFocusChangeListeners.Add(onFocusChangeListener);
                }
            }
            else if(view.UnmanagedOnFocusChangeListener != null)
            {
                // One listener is already set, so it and the new one are moved into a new
                // composite that takes its place in the slot.
                var previousOnFocusChangeListener = view.UnmanagedOnFocusChangeListener;
                var _compositeOnFocusChangeListener = new CompositeOnFocusChangeListener();
                _compositeOnFocusChangeListener.OnFocusChangeListeners.Add(previousOnFocusChangeListener);
                _compositeOnFocusChangeListener.OnFocusChangeListeners.Add(onFocusChangeListener);
                view.UnmanagedOnFocusChangeListener = _compositeOnFocusChangeListener;
            }
            else
            {
                view.UnmanagedOnFocusChangeListener = onFocusChangeListener;
            }
        }

        public static void RemoveOnFocusChangeListener(this IViewWithUnmanagedOnFocusChangeListener view, global::Android.Views.View.IOnFocusChangeListener onFocusChangeListener)
        {
            if(view.UnmanagedOnFocusChangeListener is CompositeOnFocusChangeListener compositeOnFocusChangeListener)
            {
                // Removal from a composite leaves the composite in the slot, even when one or no
                // listener remains.
                compositeOnFocusChangeListener.OnFocusChangeListeners.Remove(onFocusChangeListener);
            }
            else if(view.UnmanagedOnFocusChangeListener == onFocusChangeListener)
            {
                view.UnmanagedOnFocusChangeListener = null;
            }
            else
            {
                // Reached when the slot holds some other single listener or none; nothing changes
                // and only a console message is written.
                System.Console.WriteLine($"Error: Cannot remove IOnFocusChangeListener from EditText");
            }
        }
    }
}
