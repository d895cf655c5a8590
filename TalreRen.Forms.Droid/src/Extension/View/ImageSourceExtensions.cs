/*
 * Picks the Xamarin.Forms Android image handler that matches an ImageSource's subtype. It uses
 * that handler to load a bitmap and passes the result to a callback on the UI thread.
 */
using Android.Content;
using Android.Graphics;
using ApplicationService.Android.Extension;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TalreRen.Forms.Droid.Extension.View
{
	public static class ImageSourceExtensions
	{
		//-----------------------------------------------
		// Static methods
		//-----------------------------------------------

		public static IImageSourceHandler GetHandler(this ImageSource source)
		{
			// An ImageSource of any other subtype returns null.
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
			GetHandler(source)
				.LoadImageAsync(source, context)
				.ContinueWith(t =>
				{
					// The continuation option means this runs only when the load task ran to
					// completion, so a faulted or canceled load never reaches the callback. The
					// bitmap is handed over on the UI thread.
					context.RunOnUiThread(() =>
					{
						try
						{
							// Any exception the callback throws is caught and dropped here.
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
