// Stands in for Android.Views.Window (the Forms platform's pieces): views added as content join the decor view.
namespace Android.Views
{
    public partial class Window
    {
        public void AddContentView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            (DecorView as ViewGroup)?.AddView(view);
        }
    }
}
