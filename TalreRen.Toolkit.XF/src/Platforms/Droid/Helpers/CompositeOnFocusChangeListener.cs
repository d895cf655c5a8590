/*
 * Fans one Android focus-change callback out to many listeners. This object is the one listener
 * registered on a view, and callers add their own listeners to the exposed list.
 */
using System.Collections.Generic;
using Android.Views;
using Java.Lang;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Helpers
{
    public class CompositeOnFocusChangeListener : Object, View.IOnFocusChangeListener
    {
        private readonly IList<View.IOnFocusChangeListener> _onFocusChangeListeners;

        public CompositeOnFocusChangeListener()
        {
            _onFocusChangeListeners = new List<View.IOnFocusChangeListener>();
        }

        public IList<View.IOnFocusChangeListener> OnFocusChangeListeners => _onFocusChangeListeners;

        public void OnFocusChange(View v, bool hasFocus)
        {
            // Listeners are called in the order they sit in the list, each with the same view and
            // focus flag.
            foreach (var focusChangeListener in _onFocusChangeListeners)
            {
                focusChangeListener.OnFocusChange(v, hasFocus);
            }
        }
    }
}
