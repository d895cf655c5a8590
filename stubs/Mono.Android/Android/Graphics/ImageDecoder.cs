// Stands in for Android.Graphics.ImageDecoder: an image from a content URI, decoded as BitmapFactory decodes it.
namespace Android.Graphics
{
    public sealed partial class ImageDecoder : Java.Lang.Object
    {
        public static Source CreateSource(Android.Content.ContentResolver cr, Android.Net.Uri uri) => new Source(cr, uri);

        public static Bitmap DecodeBitmap(Source src)
        {
            using var stream = src.ContentResolver.OpenInputStream(src.Uri);
            // Data that can't be decoded throws a plain IOException, where Android throws
            // ImageDecoder.DecodeException, a subclass of IOException.
            return BitmapFactory.DecodeStream(stream, null, null) ?? throw new Java.IO.IOException($"{src.Uri} can't be decoded here.");
        }

        public sealed partial class Source : Java.Lang.Object
        {
            internal Source(Android.Content.ContentResolver contentResolver, Android.Net.Uri uri)
            {
                ContentResolver = contentResolver;
                Uri = uri;
            }

            internal Android.Content.ContentResolver ContentResolver { get; }

            internal Android.Net.Uri Uri { get; }
        }
    }
}
