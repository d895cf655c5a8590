// Stands in for CarouselView.FormsPlugin's Android renderer: the carousel's view group, registered by Init.
using Android.Content;
using CarouselView.FormsPlugin.Abstractions;
using CarouselView.FormsPlugin.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CarouselViewControl), typeof(CarouselViewRenderer))]

namespace CarouselView.FormsPlugin.Droid
{
    public class CarouselViewRenderer : VisualElementRenderer<CarouselViewControl>
    {
        public CarouselViewRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// The renderer is exported with the assembly; nothing else is needed.
        /// </summary>
        public static void Init()
        {
        }
    }
}
