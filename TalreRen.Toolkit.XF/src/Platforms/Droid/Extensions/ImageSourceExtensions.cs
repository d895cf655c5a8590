/*
 * Picks the Xamarin.Forms Android image handler that matches an ImageSource's kind and loads the
 * image into a Bitmap handed to a callback on the UI thread.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Extensions
{
    public static class ImageSourceExtensions
    {
        public static IImageSourceHandler GetHandler(this ImageSource source)
        {
            // Stays null for any ImageSource kind other than the four below, so SetImage needs a
            // source of one of these kinds.
            IImageSourceHandler returnValue = null;
            if (source is UriImageSource)
            {
                returnValue = new ImageLoaderSourceHandler();
            }
            else if (source is FileImageSource)
            {
                returnValue = new FileImageSourceHandler();
            }
            else if (source is StreamImageSource)
            {
                returnValue = new StreamImagesourceHandler();
            }
            else if (source is FontImageSource)
            {
                returnValue = new FontImageSourceHandler();
            }
            return returnValue;
        }

        public static void SetImage(this ImageSource source, Context context, Action<Bitmap> callback)
        {
            var handler = source.GetHandler();
            // The continuation runs only when loading ran to completion; a failed or cancelled
            // load never calls the callback.
            handler.LoadImageAsync(source, context).ContinueWith(t =>
            {
                context.RunOnUiThread(() =>
                {
                    try
                    {
                        // Any exception thrown by the callback is swallowed here.
                        callback?.Invoke(t.Result);
                    }
                    catch
                    {
                    }
                });
            }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }
    }
}
