// Stands in for Com.Jsibbold.Zoomage.ZoomageView: an image view (zooming needs a screen).
using Android.Content;

namespace Com.Jsibbold.Zoomage
{
    public class ZoomageView : Android.Widget.ImageView
    {
        public ZoomageView(Context context) : base(context)
        {
        }
    }
}
