// Stands in for Android.Views.View and ViewGroup (the Forms platform's pieces): a view keeps its context,
// background, layout parameters and place; a group keeps its children in order. Nothing is drawn.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public partial class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public IViewParent Parent { get; internal set; }

        public virtual Drawable Background { get; set; }

        public void SetBackground(Drawable background) => Background = background;

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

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

    public partial interface IViewParent
    {
    }

    public abstract partial class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context)
            : base(context)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index)
        {
            _children.Insert(index < 0 ? _children.Count : index, child);
            child.Parent = this;
        }

        public virtual void AddView(View child, LayoutParams layoutParams)
        {
            child.LayoutParameters = layoutParams;
            AddView(child);
        }

        public virtual void RemoveView(View child)
        {
            if (_children.Remove(child))
            {
                child.Parent = null;
            }
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in _children)
            {
                child.Parent = null;
            }

            _children.Clear();
        }

        protected abstract override void OnLayout(bool changed, int l, int t, int r, int b);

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
    }
}
