// Stands in for Android.Views.View (the Forms platform's pieces): a view keeps where it is laid out in its parent
// and gives its place on the screen from there, and the system bar flags set on it.
namespace Android.Views
{
    public partial class View
    {
        public StatusBarVisibility SystemUiVisibility { get; set; }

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
}
