// Stands in for Android.Views' MotionEvent (a touch: its action and screen position, as a caller makes it), the view
// tree observer and the outline provider.
namespace Android.Views
{
    public partial class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action, float rawX, float rawY)
        {
            Action = action;
            RawX = rawX;
            RawY = rawY;
        }

        public MotionEventActions Action { get; }

        public float RawX { get; }

        public float RawY { get; }

        /// <summary>
        /// GetX and GetY give the raw screen position here; on Android they are relative to the
        /// view that gets the event.
        /// </summary>
        public float GetX() => RawX;

        public float GetY() => RawY;
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
        Scroll = 8,
        ButtonPress = 11
    }

    public partial class ViewTreeObserver : Java.Lang.Object
    {
        private readonly System.Collections.Generic.List<IOnScrollChangedListener> _onScrollChangedListeners = new System.Collections.Generic.List<IOnScrollChangedListener>();

        public event System.EventHandler ScrollChanged;

        public void AddOnScrollChangedListener(IOnScrollChangedListener listener) => _onScrollChangedListeners.Add(listener);

        public void RemoveOnScrollChangedListener(IOnScrollChangedListener victim) => _onScrollChangedListeners.Remove(victim);

        public event System.EventHandler GlobalLayout;

        /// <summary>
        /// Tells the ScrollChanged handlers that a view of the tree scrolled.
        /// </summary>
        public void DispatchOnScrollChanged()
        {
            ScrollChanged?.Invoke(this, System.EventArgs.Empty);
            foreach (var listener in _onScrollChangedListeners.ToArray())
            {
                listener.OnScrollChanged();
            }
        }

        public void DispatchOnGlobalLayout() => GlobalLayout?.Invoke(this, System.EventArgs.Empty);

        public partial interface IOnScrollChangedListener
        {
            void OnScrollChanged();
        }
    }

    public abstract partial class ViewOutlineProvider : Java.Lang.Object
    {
        public abstract void GetOutline(View view, Android.Graphics.Outline outline);
    }
}
