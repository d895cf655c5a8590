/*
 * Turns Android scroll callbacks into ScrolledEventArgs and passes them to the
 * ScrollListenerEffect found on the element. OnAttached picks one of three paths by control type:
 * RecyclerView scroll changes, AbsListView scroll-state and scroll changes, or, for any other
 * view, the view tree observer plus a touch hook on the activity. Deltas come from offsets
 * remembered between callbacks, so the fields hold state for one attached control. The scroll
 * source is written by the scroll-state or touch handlers and read by the next scroll callback.
 * OnDetached repeats the same type test so each handler is removed from the object it was added
 * to.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using TalreRen.Toolkit.XF.Effects;
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using Android.Views;
using TalreRen.Toolkit.XF.Platforms.Droid.Views;
using Point = Xamarin.Forms.Point;
using Rect = Xamarin.Forms.Rect;
using AColor = Android.Graphics.Color;
using ScrolledEventArgs = TalreRen.Toolkit.XF.Effects.ScrolledEventArgs;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Preserve(AllMembers = true)]
    public class AndroidScrollListenerEffect : PlatformEffect
    {
        /// <summary>
        /// Written by ListViewOnScrollStateChanged or the touch hook and read by the list and
        /// generic scroll handlers; until one of those runs it keeps the enum's default value.
        /// </summary>
        private ScrollSource _controlScrollSource;
        ScrollListenerEffect _effect;
        /// <summary>
        /// ScrollView position seen by the previous tree-observer callback; it starts at (0,0), so
        /// the first delta equals the whole current offset.
        /// </summary>
        private Point _lastViewScrollPosition;
        /// <summary>
        /// RecyclerView offsets from the previous callback, subtracted from the next computed
        /// offsets to get the deltas that are sent.
        /// </summary>
        private int _lastRecyclerScrollX;
        private int _lastRecyclerScrollY;
        /// <summary>
        /// Adapter position and top pixel of the first visible row at the previous callback, used
        /// to measure how far that same row has moved since then.
        /// </summary>
        private int _lastListFirstPosition;
        private int _lastListFirstTop;

        protected override void OnAttached()
        {
            // All scroll handlers forward their events to this instance.
            _effect = base.Element.Effects.FirstOrDefault(e => e is ScrollListenerEffect) as ScrollListenerEffect;

            if (Control is RecyclerView rv)
            {
                rv.ScrollChange += RecyclerViewOnScrollChange;
            }
            else if (Control is AbsListView lv)
            {
                lv.ScrollStateChanged += ListViewOnScrollStateChanged;
                lv.ScrollChange += ViewOnScrollChange;
            }
            else
            {
                // Any other control, such as the scroll view behind a Forms ScrollView, has its
                // deltas read in the tree observer callback and its scroll source set by the
                // activity touch hook.
                var viewTreeObserver = Control.ViewTreeObserver;
                viewTreeObserver.ScrollChanged += ViewTreeObserverOnScrollChanged;

                var activity = Control.Context.GetActivity();

                // Without the interface there is no touch hook; the scroll observer stays
                // subscribed, but its source is never set to UserInteraction.
                if (!(activity is IDispatchTouchEventInterceptorActivity dispatchTouchEventInterceptorActivity))
                {
                    System.Console.WriteLine("The activity should implement IDispatchTouchEventInterceptorActivity");
                    return;
                }

                dispatchTouchEventInterceptorActivity.DispatchTouch += DispatchTouchEventInterceptorActivityOnDispatchTouch;
            }
        }

        protected override void OnDetached()
        {
            if (Control is RecyclerView rv)
            {
                rv.ScrollChange -= RecyclerViewOnScrollChange;
            }
            else if (Control is AbsListView lv)
            {
                lv.ScrollStateChanged -= ListViewOnScrollStateChanged;
                lv.ScrollChange -= ViewOnScrollChange;
            }
            else
            {
                var viewTreeObserver = Control.ViewTreeObserver;
                viewTreeObserver.ScrollChanged -= ViewTreeObserverOnScrollChanged;

                var activity = Control.Context.GetActivity();

                if (!(activity is IDispatchTouchEventInterceptorActivity dispatchTouchEventInterceptorActivity))
                {
                    return;
                }

                dispatchTouchEventInterceptorActivity.DispatchTouch -= DispatchTouchEventInterceptorActivityOnDispatchTouch;
            }
        }

        private void RecyclerViewOnScrollChange(object sender, Android.Views.View.ScrollChangeEventArgs e)
        {
            // A ScrollState of 1 is RecyclerView's dragging state, so only finger drags count as
            // user interaction; settling and idle report Unknown.
            var source = sender is RecyclerView recyclerView && recyclerView.ScrollState == 1 ?
                ScrollSource.UserInteraction : ScrollSource.Unknown;

            var dx = e.ScrollX - e.OldScrollX;
            var dy = e.ScrollY - e.OldScrollY;

            if (sender is RecyclerView scrolledView)
            {
                // The deltas come from RecyclerView's computed scroll offsets instead of the
                // event's values. Example: a last vertical offset of 120 and a current one of 150
                // give dy = 30.
                var currentScrollX = scrolledView.ComputeHorizontalScrollOffset();
                var currentScrollY = scrolledView.ComputeVerticalScrollOffset();
                dx = currentScrollX - _lastRecyclerScrollX;
                dy = currentScrollY - _lastRecyclerScrollY;
                _lastRecyclerScrollX = currentScrollX;
                _lastRecyclerScrollY = currentScrollY;
            }

            _effect.SendScrolledEventArgs(new ScrolledEventArgs(dx, dy, source));
        }

        private void ViewOnScrollChange(object sender, Android.Views.View.ScrollChangeEventArgs e)
        {
            var dx = e.ScrollX - e.OldScrollX;
            var dy = e.ScrollY - e.OldScrollY;

            // With no children the event's own deltas are sent unchanged.
            if (sender is AbsListView listView && listView.ChildCount > 0)
            {
                // Finds where the previously first row sits now. Example: the last first position
                // was 5 and the first visible is now 4, so index = 1; if its top moved from -20 to
                // 30, dy = -20 - 30 = -50 (scrolled toward the start). If that row has left the
                // screen, the index falls outside the children and dy keeps the event value.
                var index = _lastListFirstPosition - listView.FirstVisiblePosition;
                if (index >= 0 && index < listView.ChildCount)
                {
                    dy = _lastListFirstTop - listView.GetChildAt(index).Top;
                }

                // Saves the row and its top for the next callback.
                _lastListFirstPosition = listView.FirstVisiblePosition;
                _lastListFirstTop = listView.GetChildAt(0).Top;
            }

            _effect.SendScrolledEventArgs(new ScrolledEventArgs(dx, dy, _controlScrollSource));
        }

        private void ListViewOnScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {
            // Only TouchScroll (finger on screen) counts as user interaction; fling and idle set
            // Unknown.
            _controlScrollSource = e.ScrollState == ScrollState.TouchScroll ?
                ScrollSource.UserInteraction : ScrollSource.Unknown;
        }

        private void ViewTreeObserverOnScrollChanged(object sender, EventArgs e)
        {
            // Real deltas are sent only when a NestedScrollView backs a Forms ScrollView; every
            // other case sends a zero delta.
            if (Control is AndroidX.Core.Widget.NestedScrollView nestedScrollView)
            {
                if (Element is Xamarin.Forms.ScrollView scrollView)
                {
                    var currentScrollX = (double)scrollView.ScrollX;
                    var currentScrollY = (double)scrollView.ScrollY;

                    // Example: the last position was (0,100) and the element now reports (0,160),
                    // so dx = 0 and dy = 60.
                    var dx = currentScrollX - _lastViewScrollPosition.X;
                    var dy = currentScrollY - _lastViewScrollPosition.Y;

                    _lastViewScrollPosition = new Point(currentScrollX, currentScrollY);

                    _effect.SendScrolledEventArgs(new ScrolledEventArgs(dx, dy, _controlScrollSource));
                    return;
                }
            }

            // Fallback that still reports a scroll, with no distance and an Unknown source.
            _effect.SendScrolledEventArgs(new ScrolledEventArgs(0.0, 0.0, ScrollSource.Unknown));
        }

        private void DispatchTouchEventInterceptorActivityOnDispatchTouch(object sender, DispatchTouchEventInteceptorEvent e)
        {
            var motionEvent = e.MotionEvent;

            var action = motionEvent.Action;

            // The source is reset on every dispatched touch, so Up, Cancel or a touch elsewhere
            // clears it before the next scroll.
            _controlScrollSource = ScrollSource.Unknown;

            if (action == MotionEventActions.Down
             || action == MotionEventActions.Move
             || action == MotionEventActions.ButtonPress
             || action == MotionEventActions.Scroll)
            {
                // Raw coordinates are used because GetGlobalVisibleRect gives the control's area
                // in global coordinates, not relative to the control.
                var x = motionEvent.RawX;
                var y = motionEvent.RawY;

                var rect = new Android.Graphics.Rect();
                // The touch is outside the control, or the control is not visible, so the source
                // stays Unknown.
                if (!Control.GetGlobalVisibleRect(rect) || !rect.Contains((int)x, (int)y))
                {
                    return;
                }

                _controlScrollSource = ScrollSource.UserInteraction;
            }

            // Marks the event as not handled here, so this hook does not claim the touch.
            e.IsHandled = false;
        }

        private void ControlOnTouch(object sender, Android.Views.View.TouchEventArgs e)
        {
            _controlScrollSource = e.Event.Action == MotionEventActions.Scroll ?
                ScrollSource.UserInteraction : ScrollSource.Unknown;

            e.Handled = false;
        }
    }
}
