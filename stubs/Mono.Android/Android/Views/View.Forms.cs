// Stands in for Android.Views.View (the Forms platform's pieces): a view keeps where it is laid out in its parent
// and gives its place on the screen from there, the system bar flags, elevation and listeners set on it; touches
// dispatched to it reach its Touch handlers; its joining and leaving a window is told to its handlers. Nothing is
// drawn or measured: a view measures as its layout size.
using System;

namespace Android.Views
{
    public partial class View
    {
        private ViewTreeObserver _viewTreeObserver;

        public ViewTreeObserver ViewTreeObserver => _viewTreeObserver ??= new ViewTreeObserver();

        /// <summary>
        /// The listener told of each focus change (from OnFocusChanged).
        /// </summary>
        public IOnFocusChangeListener OnFocusChangeListener { get; set; }

        public bool Clickable { get; set; }

        public bool IsFocused => HasFocus;

        /// <summary>
        /// The listener is told of each click (PerformClick) from now on.
        /// </summary>
        public void SetOnClickListener(IOnClickListener l)
        {
            if (l != null)
            {
                Click += (sender, e) => l.OnClick(this);
            }
        }

        public float Elevation { get; set; }

        public Android.Animation.StateListAnimator StateListAnimator { get; set; }

        public ViewOutlineProvider OutlineProvider { get; set; }

        public bool ClipToOutline { get; set; }

        public float X { get; private set; }

        public float Y { get; private set; }

        public float GetX() => X;

        public void SetX(float x) => X = x;

        public float GetY() => Y;

        public void SetY(float y) => Y = y;

        public Android.Graphics.Color OutlineAmbientShadowColor { get; private set; }

        public Android.Graphics.Color OutlineSpotShadowColor { get; private set; }

        public void SetOutlineAmbientShadowColor(Android.Graphics.Color color) => OutlineAmbientShadowColor = color;

        public void SetOutlineSpotShadowColor(Android.Graphics.Color color) => OutlineSpotShadowColor = color;

        public void GetLocationInWindow(int[] outLocation) => GetLocationOnScreen(outLocation);

        public event EventHandler<TouchEventArgs> Touch;

        /// <summary>
        /// A caller presses a key on the view with DispatchKeyEvent.
        /// </summary>
        public event EventHandler<KeyEventArgs> KeyPress;

        public bool DispatchKeyEvent(KeyEvent e)
        {
            var args = new KeyEventArgs(true, e.KeyCode, e);
            KeyPress?.Invoke(this, args);
            return KeyPress != null && args.Handled;
        }

        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Android.Graphics.Rect previouslyFocusedRect) =>
            OnFocusChangeListener?.OnFocusChange(this, gainFocus);

        /// <summary>
        /// The view's Touch handlers get the event first; it is handled when one of them says so.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Touch == null)
            {
                return false;
            }

            var args = new TouchEventArgs(true, e);
            Touch(this, args);
            return args.Handled;
        }

        /// <summary>
        /// Scrolls the view to the position, telling its ScrollChange handlers.
        /// </summary>
        public void ScrollTo(int x, int y)
        {
            var args = new ScrollChangeEventArgs(x, y, ScrollX, ScrollY);
            ScrollX = x;
            ScrollY = y;
            ScrollChange?.Invoke(this, args);
        }

        public int ScrollX { get; private set; }

        public int ScrollY { get; private set; }

        /// <summary>
        /// The view's bounds on the screen; false while it is not visible.
        /// </summary>
        public bool GetGlobalVisibleRect(Android.Graphics.Rect r)
        {
            var location = new int[2];
            GetLocationOnScreen(location);
            r.Set(location[0], location[1], location[0] + Right - Left, location[1] + Bottom - Top);
            return Visibility == ViewStates.Visible;
        }

        public partial interface IOnClickListener
        {
            void OnClick(View v);
        }

        public partial class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public partial class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e)
            {
                Handled = handled;
                KeyCode = keyCode;
                Event = e;
            }

            public bool Handled { get; set; }

            public Keycode KeyCode { get; }

            public KeyEvent Event { get; }
        }

        public partial class ScrollChangeEventArgs : EventArgs
        {
            public ScrollChangeEventArgs(int scrollX, int scrollY, int oldScrollX, int oldScrollY)
            {
                ScrollX = scrollX;
                ScrollY = scrollY;
                OldScrollX = oldScrollX;
                OldScrollY = oldScrollY;
            }

            public int ScrollX { get; }

            public int ScrollY { get; }

            public int OldScrollX { get; }

            public int OldScrollY { get; }
        }

        public partial class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }

            public int Left { get; }

            public int Top { get; }

            public int Right { get; }

            public int Bottom { get; }
        }
        public StatusBarVisibility SystemUiVisibility { get; set; }

        public bool IsAttachedToWindow { get; private set; }

        public event EventHandler<ViewAttachedToWindowEventArgs> ViewAttachedToWindow;

        public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;

        public partial class ViewAttachedToWindowEventArgs : EventArgs
        {
            public ViewAttachedToWindowEventArgs(View attachedView)
            {
                AttachedView = attachedView;
            }

            public View AttachedView { get; }
        }

        public partial class ViewDetachedFromWindowEventArgs : EventArgs
        {
            public ViewDetachedFromWindowEventArgs(View detachedView)
            {
                DetachedView = detachedView;
            }

            public View DetachedView { get; }
        }

        /// <summary>
        /// The view and the views it holds join a window (an activity's content).
        /// </summary>
        internal void DispatchAttachedToWindow()
        {
            if (IsAttachedToWindow)
            {
                return;
            }

            IsAttachedToWindow = true;
            OnAttachedToWindow();
            ViewAttachedToWindow?.Invoke(this, new ViewAttachedToWindowEventArgs(this));
            for (var i = 0; this is ViewGroup group && i < group.ChildCount; i++)
            {
                group.GetChildAt(i).DispatchAttachedToWindow();
            }
        }

        internal void DispatchDetachedFromWindow()
        {
            if (!IsAttachedToWindow)
            {
                return;
            }

            for (var i = 0; this is ViewGroup group && i < group.ChildCount; i++)
            {
                group.GetChildAt(i).DispatchDetachedFromWindow();
            }

            IsAttachedToWindow = false;
            OnDetachedFromWindow();
            ViewDetachedFromWindow?.Invoke(this, new ViewDetachedFromWindowEventArgs(this));
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public void SetBackground(Android.Graphics.Drawables.Drawable background) => Background = background;

        /// <summary>
        /// Places the view inside its parent and lays out its content.
        /// </summary>
        public void Layout(int l, int t, int r, int b)
        {
            var changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            OnLayout(changed, l, t, r, b);
            if (changed)
            {
                LayoutChange?.Invoke(this, new LayoutChangeEventArgs(l, t, r, b));
            }
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        /// <summary>
        /// The view's place on the screen: its offsets and those of the views holding it.
        /// </summary>
        public void GetLocationOnScreen(int[] location)
        {
            int x = 0, y = 0;
            for (var view = this; view != null; view = view.Parent as View)
            {
                x += view.Left;
                y += view.Top;
            }

            location[0] = x;
            location[1] = y;
        }
    }

    [System.Flags]
    public enum StatusBarVisibility
    {
        Visible = 0,
        LightStatusBar = 8192
    }

    public partial class ViewGroup
    {
        /// <summary>
        /// The group lets its children have each touch.
        /// </summary>
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        public bool ClipToPadding { get; private set; } = true;

        public void SetClipToPadding(bool clipToPadding) => ClipToPadding = clipToPadding;
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130
    }
}
