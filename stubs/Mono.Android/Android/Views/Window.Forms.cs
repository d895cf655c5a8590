// Stands in for Android.Views.Window and Android.App.Dialog (the Forms platform's pieces): the gravity, background and
// position set are kept, and views added as content join the decor view.
namespace Android.Views
{
    public partial class Window
    {
        public Android.Graphics.Drawables.Drawable BackgroundDrawable { get; private set; }

        public void SetGravity(GravityFlags gravity) => Attributes.Gravity = gravity;

        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable) => BackgroundDrawable = drawable;

        public void AddContentView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            (DecorView as ViewGroup)?.AddView(view);
        }
    }

    public partial class WindowManagerLayoutParams
    {
        public int X { get; set; }

        public int Y { get; set; }

        public GravityFlags Gravity { get; set; }
    }
}

namespace Android.App
{
    public partial class Dialog
    {
        public bool CanceledOnTouchOutside { get; private set; }

        public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;
    }
}
