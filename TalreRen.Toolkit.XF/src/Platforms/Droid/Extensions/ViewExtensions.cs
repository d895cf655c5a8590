/*
 * Gets the native Android view for a Xamarin.Forms view, creating and registering a renderer when
 * none exists yet so later lookups reuse it.
 */
using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Extensions
{
    public static class ViewExtensions
    {
        public static global::Android.Views.View ToNative(this Xamarin.Forms.View view, Context context)
        {
            var renderer = Platform.GetRenderer(view);
            if (renderer == null)
            {
                renderer = Platform.CreateRendererWithContext(view, context);
                Platform.SetRenderer(view, renderer);
            }
            return renderer.View;
        }
    }
}
