// Stands in for Android.App.Dialog and Android.Content.IDialogInterface: a dialog keeps its title, window and
// whether it shows; the dialogs showing are kept (Shown), as the screen shows them to the user; Dismiss hides it
// and tells its dismiss listener.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        /// <summary>
        /// The dialogs showing now, the last shown last.
        /// </summary>
        public static IList<Dialog> Shown { get; } = new List<Dialog>();

        public Dialog(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// The theme is ignored here, where Android would style the dialog with it.
        /// </summary>
        public Dialog(Context context, int themeResId)
            : this(context)
        {
        }

        public Context Context { get; }

        public Android.Views.Window Window { get; } = new Android.Views.Window();

        public string Title { get; private set; }

        public bool IsShowing { get; private set; }

        public bool Cancelable { get; private set; } = true;

        public event EventHandler DismissEvent;

        public IDialogInterfaceOnDismissListener DismissListener { get; private set; }

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => DismissListener = listener;

        public IDialogInterfaceOnKeyListener KeyListener { get; private set; }

        public bool RequestWindowFeature(int featureId) => Window.RequestFeature((Android.Views.WindowFeatures)featureId);

        public void SetTitle(string title) => Title = title;

        public void SetCancelable(bool flag) => Cancelable = flag;

        public bool CanceledOnTouchOutside { get; private set; } = true;

        public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;

        public void SetOnKeyListener(IDialogInterfaceOnKeyListener onKeyListener) => KeyListener = onKeyListener;

        /// <summary>
        /// Showing only records the dialog in Shown; no window is made or drawn.
        /// </summary>
        public virtual void Show()
        {
            lock (Shown)
            {
                if (!IsShowing)
                {
                    Shown.Add(this);
                }
                IsShowing = true;
            }
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            lock (Shown)
            {
                Shown.Remove(this);
            }
            DismissEvent?.Invoke(this, EventArgs.Empty);
            DismissListener?.OnDismiss(this);
        }

        /// <summary>
        /// Cancel only dismisses here, while Android first sends the dialog's cancel message, which
        /// reaches its cancel listener, and then dismisses.
        /// </summary>
        public virtual void Cancel() => Dismiss();
    }
}

namespace Android.Content
{
    public partial interface IDialogInterface
    {
        void Dismiss();

        void Cancel();
    }

    public partial interface IDialogInterfaceOnKeyListener
    {
        bool OnKey(IDialogInterface dialog, Android.Views.Keycode keyCode, Android.Views.KeyEvent e);
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3
    }

    public partial interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface dialog);
    }

    /// <summary>
    /// The button or item of a dialog that was clicked.
    /// </summary>
    public partial class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public partial interface IDialogInterfaceOnClickListener
    {
        void OnClick(IDialogInterface dialog, int which);
    }
}
