// Stands in for Android.Views.Window: the features, flags and soft-input mode set on a window are kept.
using System;
using System.Collections.Generic;

namespace Android.Views
{
    public partial class Window : Java.Lang.Object
    {
        private readonly HashSet<WindowFeatures> _features = new HashSet<WindowFeatures>();

        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public Android.Graphics.Drawables.Drawable BackgroundDrawable { get; private set; }

        public void SetGravity(GravityFlags gravity) => Attributes.Gravity = gravity;

        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable) => BackgroundDrawable = drawable;

        /// <summary>
        /// DecorView stays null until something sets it; on Android the decor view is made when
        /// first asked for and is never null.
        /// </summary>
        public View DecorView { get; set; }

        public bool HasFeature(WindowFeatures feature) => _features.Contains(feature);

        /// <summary>
        /// RequestFeature here works at any time and only reports whether the feature was new,
        /// while Android's requestFeature throws an AndroidRuntimeException once content has been
        /// added, so it must come before SetContentView.
        /// </summary>
        public bool RequestFeature(WindowFeatures feature) => _features.Add(feature);

        public void SetSoftInputMode(SoftInput mode) => Attributes.SoftInputMode = mode;

        public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Attributes.Flags &= ~flags;

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);

        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColor = color;

        public Android.Graphics.Color StatusBarColor { get; private set; }
    }

    public partial class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams()
            : base(MatchParent, MatchParent)
        {
        }

        public SoftInput SoftInputMode { get; set; }

        public WindowManagerFlags Flags { get; set; }

        public GravityFlags Gravity { get; set; }

        public int X { get; set; }

        public int Y { get; set; }
    }

    public enum WindowFeatures
    {
        OptionsPanel = 0,
        NoTitle = 1,
        Progress = 2,
        ActionBar = 8
    }

    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        StateUnchanged = 1,
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateVisible = 4,
        StateAlwaysVisible = 5,
        AdjustResize = 16,
        AdjustPan = 32
    }

    [Flags]
    public enum WindowManagerFlags
    {
        DimBehind = 2,
        NotFocusable = 8,
        NotTouchModal = 32,
        NotTouchable = 16,
        KeepScreenOn = 128,
        Fullscreen = 1024,
        AltFocusableIm = 131072,
        Secure = 8192,
        DrawsSystemBarBackgrounds = -2147483648,
        TranslucentStatus = 67108864
    }

    public partial interface IMenuItem
    {
        int ItemId { get; }

        string TitleFormatted { get; }

        IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum);

        IMenuItem SetIcon(Android.Graphics.Drawables.Drawable icon);

        Android.Graphics.Drawables.Drawable Icon { get; }

        bool IsEnabled { get; }

        IMenuItem SetEnabled(bool enabled);
    }

    public partial interface IMenu
    {
        IMenuItem Add(string title);
    }

    /// <summary>
    /// A menu keeping the items added to it.
    /// </summary>
    public partial class Menu : Java.Lang.Object, IMenu
    {
        public System.Collections.Generic.IList<IMenuItem> Items { get; } = new System.Collections.Generic.List<IMenuItem>();

        public IMenuItem Add(string title)
        {
            // The item's id is its position in the list (0, 1, 2, ...), while Android's
            // Menu.add(title) gives every such item the id NONE, which is 0.
            var item = new MenuItem(Items.Count, title);
            Items.Add(item);
            return item;
        }

        private sealed class MenuItem : Java.Lang.Object, IMenuItem
        {
            public MenuItem(int itemId, string title)
            {
                ItemId = itemId;
                TitleFormatted = title;
            }

            public int ItemId { get; }

            public string TitleFormatted { get; }

            public ShowAsAction ShowAsAction { get; private set; }

            public Android.Graphics.Drawables.Drawable Icon { get; private set; }

            public IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum)
            {
                ShowAsAction = actionEnum;
                return this;
            }

            public IMenuItem SetIcon(Android.Graphics.Drawables.Drawable icon)
            {
                Icon = icon;
                return this;
            }

            public bool IsEnabled { get; private set; } = true;

            public IMenuItem SetEnabled(bool enabled)
            {
                IsEnabled = enabled;
                return this;
            }
        }
    }

    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2,
        WithText = 4,
        CollapseActionView = 8
    }

    public partial class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1
    }

    public enum Keycode
    {
        Back = 4,
        Enter = 66,
        Tab = 61,
        Del = 67
    }
}
