/*
 * Subclasses the CarouselView plugin's Android renderer and, whenever a new element is attached,
 * calls the base class's non-public ResetAdapter method through reflection a few milliseconds
 * later on the main thread.
 */
using System;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;
using CarouselView.FormsPlugin.Droid;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Renderers
{
    /// <summary>
    /// CarouselViewRenderer of the CarouselView.FormsPlugin
    /// to overcome the "out of sync" issue.
    /// </summary>
    public class AndroidCarouselViewRenderer : CarouselView.FormsPlugin.Droid.CarouselViewRenderer
    {
        private readonly MethodInfo _resetAdapterMethod;

        public AndroidCarouselViewRenderer(Context context) : base(context)
        {
            // Get private method via reflection
            var carouselViewRendererType = typeof(global::CarouselView.FormsPlugin.Droid.CarouselViewRenderer);
            // GetMethod matches the name ignoring case and returns null when no such non-public
            // instance method exists; that null is kept and checked in OnElementChanged, so the
            // workaround is skipped instead of failing construction.
            _resetAdapterMethod = carouselViewRendererType.GetMethod("ResetAdapter", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CarouselViewControl> e)
        {
            base.OnElementChanged(e);

            // Runs only after base.OnElementChanged has finished its setup. The Task.Delay
            // continuation runs on a thread-pool thread, so the reflected call is posted back to
            // the main thread before it touches the view.
            if (e.NewElement != null && _resetAdapterMethod != null)
            {
                // Invoke private method as workaround
                Task.Delay(TimeSpan.FromMilliseconds(10)).ContinueWith(t => MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Any exception from the reflected call is discarded inside the posted
                    // callback.
                    try
                    {
                        _resetAdapterMethod?.Invoke(this, new object[] { });
                    }
                    catch
                    {
                    }
                }));
            }

        }
    }
}
