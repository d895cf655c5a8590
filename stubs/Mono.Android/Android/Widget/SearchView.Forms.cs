// Stands in for Android.Widget's AbsListView (a list that tells its scroll state changes).
using System;
using Android.Content;

namespace Android.Widget
{
    public abstract partial class AbsListView : Android.Views.ViewGroup
    {
        protected AbsListView(Context context)
            : base(context)
        {
        }

        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

        /// <summary>
        /// The position of the first child shown; nothing is laid out, so the first.
        /// </summary>
        public int FirstVisiblePosition => 0;

        /// <summary>
        /// Tells the ScrollStateChanged handlers of the list's new scroll state.
        /// </summary>
        public void SetScrollState(ScrollState scrollState) => ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, scrollState));

        public partial class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState)
            {
                View = view;
                ScrollState = scrollState;
            }

            public AbsListView View { get; }

            public ScrollState ScrollState { get; }
        }
    }

    public enum ScrollState
    {
        Idle = 0,
        TouchScroll = 1,
        Fling = 2
    }
}
