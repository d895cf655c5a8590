// Stands in for Android.Views.View and ViewGroup: a view keeps its id, text-free state (visibility, enabled,
// focus, tag, layout parameters) and children; a caller fires a click with PerformClick. Nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public partial class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// The attributes are ignored; Android reads the view's attributes, such as its id and
        /// visibility, from them.
        /// </summary>
        public View(Context context, Android.Util.IAttributeSet attrs)
            : this(context)
        {
        }

        public Context Context { get; }

        public virtual int Id { get; set; } = -1;

        public Java.Lang.Object Tag { get; set; }

        public virtual ViewStates Visibility { get; set; } = ViewStates.Visible;

        public virtual bool Enabled { get; set; } = true;

        public bool HasFocus { get; private set; }

        public bool Focusable { get; set; } = true;

        public IViewParent Parent { get; internal set; }

        private ViewGroup.LayoutParams _layoutParameters;

        /// <summary>
        /// Nothing is measured here: a view given an exact width or height in its layout parameters takes it.
        /// </summary>
        public ViewGroup.LayoutParams LayoutParameters
        {
            get => _layoutParameters;
            set
            {
                _layoutParameters = value;
                if (value?.Width >= 0)
                {
                    Width = value.Width;
                }
                if (value?.Height >= 0)
                {
                    Height = value.Height;
                }
            }
        }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public float Alpha { get; set; } = 1;

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public Android.Graphics.Drawables.Drawable Background { get; set; }

        public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.App.Application.Context.Resources;

        public View RootView
        {
            get
            {
                var view = this;
                while (view.Parent is View parent)
                {
                    view = parent;
                }
                return view;
            }
        }

        public int MeasuredHeight { get; private set; }

        public int MeasuredWidth { get; private set; }

        /// <summary>
        /// Nothing is laid out here: a measure keeps the exact sizes asked for, else zero.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            MeasuredWidth = MeasureSpec.GetSize(widthMeasureSpec);
            MeasuredHeight = MeasureSpec.GetSize(heightMeasureSpec);
        }

        /// <summary>
        /// The whole phone-sized screen (see Android.Util.DisplayMetrics).
        /// </summary>
        public void GetWindowVisibleDisplayFrame(Android.Graphics.Rect outRect)
        {
            var metrics = new Android.Util.DisplayMetrics();
            outRect.Set(0, 0, metrics.WidthPixels, metrics.HeightPixels);
        }

        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public event EventHandler Click;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        /// <summary>
        /// An id of -1 matches any view here that was left without an id; Android returns null for
        /// View.NoId.
        /// </summary>
        public virtual View FindViewById(int id) => Id == id ? this : null;

        public virtual bool PerformClick()
        {
            // A disabled view does not click here; Android's PerformClick calls the listener
            // whether or not the view is enabled.
            if (!Enabled || Click == null)
            {
                return false;
            }
            Click(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Focus is taken even when the view is not focusable, is hidden or is disabled, and other
        /// views keep theirs; Android refuses then, and moves focus away from the old view.
        /// </summary>
        public bool RequestFocus()
        {
            SetFocus(true);
            return true;
        }

        public void ClearFocus() => SetFocus(false);

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public virtual void SetBackgroundColor(Android.Graphics.Color color) => Background = new Android.Graphics.Drawables.ColorDrawable(color);

        public bool Post(Action action) => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(action);

        /// <summary>
        /// Puts the view last among its parent's children (drawn on top).
        /// </summary>
        public void BringToFront()
        {
            if (Parent is ViewGroup parent)
            {
                parent.RemoveView(this);
                parent.AddView(this);
            }
        }

        public void Invalidate()
        {
        }

        public void PostInvalidate()
        {
        }

        public void RequestLayout()
        {
        }

        /// <summary>
        /// Always null, as for a view on Android that is not attached to a window.
        /// </summary>
        public IBinder WindowToken => null;

        private void SetFocus(bool hasFocus)
        {
            if (HasFocus == hasFocus)
            {
                return;
            }
            HasFocus = hasFocus;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));
            OnFocusChanged(hasFocus, FocusSearchDirection.Forward, null);
        }

        public partial interface IOnFocusChangeListener : Android.Runtime.IJavaObject
        {
            void OnFocusChange(View v, bool hasFocus);
        }

        public partial class LayoutChangeEventArgs : EventArgs
        {
        }

        public static partial class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;

            public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;
        }

        public partial class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }
    }

    public partial interface IViewParent
    {
    }

    /// <summary>
    /// Stands in for Android.OS.IBinder where a window token is asked for: there is no window here.
    /// </summary>
    public partial interface IBinder
    {
    }

    public partial class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context)
            : base(context)
        {
        }

        public ViewGroup(Context context, Android.Util.IAttributeSet attrs)
            : base(context)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public virtual void AddView(View child) => AddView(child, _children.Count);

        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            _children.Insert(index < 0 ? _children.Count : index, child);
            child.Parent = this;
            if (IsAttachedToWindow)
            {
                child.DispatchAttachedToWindow();
            }
        }

        public virtual void AddView(View child, LayoutParams layoutParams)
        {
            // The parameters are set before the parent check in AddView, so a child that already
            // has a parent keeps the new ones after the throw; Android checks first.
            child.LayoutParameters = layoutParams;
            AddView(child);
        }

        public virtual void RemoveView(View child)
        {
            if (_children.Remove(child))
            {
                child.DispatchDetachedFromWindow();
                child.Parent = null;
            }
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in _children)
            {
                child.DispatchDetachedFromWindow();
                child.Parent = null;
            }
            _children.Clear();
        }

        public override View FindViewById(int id)
        {
            var found = base.FindViewById(id);
            foreach (var child in _children)
            {
                found ??= child.FindViewById(id);
            }
            return found;
        }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public partial class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
        AtMost = -2147483648
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Top = 48,
        Bottom = 80,
        Center = 17,
        Start = 8388611,
        End = 8388613,
        FillHorizontal = 7,
        FillVertical = 112,
        Fill = 119,
        HorizontalGravityMask = 7,
        VerticalGravityMask = 112
    }
}
