// Stands in for Xamarin.Forms.Material's Android part: the theme wrapper of its contexts and the material frame
// renderer (a card view holding the frame's content).
using Android.Content;
using Android.Views;
using Google.Android.Material.Card;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms.Material.Android
{
    public class MaterialContextThemeWrapper : ContextThemeWrapper
    {
        public MaterialContextThemeWrapper(Context context)
            : base(context, 0)
        {
        }
    }

    public class MaterialFrameRenderer : VisualElementRenderer<Frame>
    {
        public MaterialFrameRenderer(Context context)
            : base(context)
        {
            Control = new MaterialCardView(context);
            AddView(Control);
        }

        protected MaterialCardView Control { get; }
    }
}
