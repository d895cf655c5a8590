// Stands in for Android.App.Dialog and Android.Content.IDialogInterface: a dialog keeps its title, window and
// whether it shows; Dismiss hides it and tells its dismiss listener.
using System;
using Android.Content;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context)
        {
            Context = context;
        }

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

        public IDialogInterfaceOnKeyListener KeyListener { get; private set; }

        public bool RequestWindowFeature(int featureId) => Window.RequestFeature((Android.Views.WindowFeatures)featureId);

        public void SetTitle(string title) => Title = title;

        public void SetCancelable(bool flag) => Cancelable = flag;

        public void SetOnKeyListener(IDialogInterfaceOnKeyListener onKeyListener) => KeyListener = onKeyListener;

        public virtual void Show() => IsShowing = true;

        public virtual void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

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

    public partial interface IDialogInterfaceOnClickListener
    {
        void OnClick(IDialogInterface dialog, int which);
    }
}
