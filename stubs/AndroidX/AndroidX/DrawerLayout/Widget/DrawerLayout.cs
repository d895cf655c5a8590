// Stands in for AndroidX's DrawerLayout: whether the drawer is open and its lock mode are kept; opening and closing
// tell their events at once (nothing slides).
using System;
using Android.Content;

namespace AndroidX.DrawerLayout.Widget
{
    public partial class DrawerLayout : Android.Views.ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;
        public const int LockModeLockedOpen = 2;

        private bool _open;

        public DrawerLayout(Context context)
            : base(context)
        {
        }

        public int DrawerLockMode { get; private set; }

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;

        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        public bool IsDrawerOpen(int drawerGravity) => _open;

        public void OpenDrawer(int gravity)
        {
            // A drawer locked closed won't open here, though in AndroidX only the user is kept
            // from opening it and the app still can.
            if (_open || DrawerLockMode == LockModeLockedClosed)
            {
                return;
            }
            _open = true;
            DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(this));
        }

        public void CloseDrawer(int gravity)
        {
            if (!_open || DrawerLockMode == LockModeLockedOpen)
            {
                return;
            }
            _open = false;
            DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(this));
        }

        /// <summary>
        /// Only the mode is stored, where AndroidX also opens or closes the drawer for a locked
        /// mode.
        /// </summary>
        public void SetDrawerLockMode(int lockMode) => DrawerLockMode = lockMode;

        public partial class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(Android.Views.View drawerView)
            {
                DrawerView = drawerView;
            }

            public Android.Views.View DrawerView { get; }
        }

        public partial class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(Android.Views.View drawerView)
            {
                DrawerView = drawerView;
            }

            public Android.Views.View DrawerView { get; }
        }
    }
}
