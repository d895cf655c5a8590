/*
 * Effect that forwards touches landing outside its own view to the native view of another element
 * by hooking the activity's touch dispatch. OnAttached subscribes a handler to the activity's
 * DispatchTouch event and records the unsubscription in _disposables, which OnDetached disposes.
 */
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using System.Collections.Generic;
using Android.Views;
using ReactiveUI;
using TalreRen.Toolkit.XF.Platforms.Droid.Views;
using System.Reactive.Disposables;
using TalreRen.Toolkit.XF.Extensions;


namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Preserve(AllMembers = true)]
    public class AndroidCaptureTouchEventOutsideBoundsEffect : PlatformEffect
    {
        /// <summary>
        /// Only these actions are forwarded; any other action, such as a move, passes through
        /// untouched.
        /// </summary>
        private static readonly HashSet<MotionEventActions> _dispatchableMotionEventActions = new HashSet<MotionEventActions>() {
            MotionEventActions.Down,
            MotionEventActions.Up,
            MotionEventActions.Cancel,
            MotionEventActions.Outside,
        };

        private CompositeDisposable _disposables;

        /// <summary>
        /// While attached, a touch that falls outside this view is passed on to the native view of
        /// the effect's ViewToPassOn, through the activity's touch dispatch.
        /// </summary>
        protected override void OnAttached()
        {
            // Created before the early return, so OnDetached always has something to dispose even
            // when nothing was subscribed.
            _disposables = new CompositeDisposable();
            var viewToPassOn = CaptureTouchEventOutsideBoundsEffect.GetViewToPassOn(Element);
            if (viewToPassOn == null || !(Container.Context.GetActivity() is IDispatchTouchEventInterceptorActivity activity))
            {
                return;
            }

            System.EventHandler<DispatchTouchEventInteceptorEvent> onDispatchTouch = (sender, e) =>
            {
                var bounds = new Rect();
                // The touch is left alone if its action is not listed, if its raw screen point
                // lies inside this view's global visible rect, or if the target element has no
                // renderer view; when no visible rect is obtained, the touch counts as outside.
                if (!_dispatchableMotionEventActions.Contains(e.MotionEvent.Action)
                    || (Container.GetGlobalVisibleRect(bounds) && bounds.Contains((int)e.MotionEvent.RawX, (int)e.MotionEvent.RawY))
                    || !(Platform.GetRenderer(viewToPassOn)?.View is View nativeView))
                {
                    return;
                }

                // Marking the event handled reports whether the target view consumed the touch.
                e.IsHandled = nativeView.DispatchTouchEvent(e.MotionEvent);
            };
            activity.DispatchTouch += onDispatchTouch;
            Disposable.Create(() => activity.DispatchTouch -= onDispatchTouch).DisposeWith(_disposables);
        }

        protected override void OnDetached()
        {
            _disposables.Dispose();
        }

        
    }
}
