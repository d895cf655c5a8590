// Stands in for Android.Media.ThumbnailUtils: image thumbnails are made with SkiaSharp (scaled to cover the size,
// then cropped to it, centred, as Android does); there is no audio or video decoder here, so those give none.
using System;
using SkiaSharp;

namespace Android.Media
{
    public partial class ThumbnailUtils : Java.Lang.Object
    {
        public static Android.Graphics.Bitmap CreateImageThumbnail(Java.IO.File file, Android.Util.Size size, Android.OS.CancellationSignal signal)
        {
            using var image = Android.Graphics.BitmapFactory.DecodeFile(file.Path);
            // This gives null when the image can't be decoded, unlike Android, which throws
            // IOException.
            return image == null ? null : ExtractThumbnail(image, size.Width, size.Height);
        }

        /// <summary>
        /// This always gives null, unlike Android, which decodes a frame and throws IOException
        /// when it can't.
        /// </summary>
        public static Android.Graphics.Bitmap CreateVideoThumbnail(Java.IO.File file, Android.Util.Size size, Android.OS.CancellationSignal signal) => null;

        public static Android.Graphics.Bitmap CreateVideoThumbnail(string filePath, Android.Provider.ThumbnailKind kind) => null;

        public static Android.Graphics.Bitmap CreateAudioThumbnail(Java.IO.File file, Android.Util.Size size, Android.OS.CancellationSignal signal) => null;

        public static Android.Graphics.Bitmap ExtractThumbnail(Android.Graphics.Bitmap source, int width, int height)
        {
            var scale = Math.Max((float)width / source.Width, (float)height / source.Height);
            var scaledWidth = source.Width * scale;
            var scaledHeight = source.Height * scale;
            var thumbnail = new SKBitmap(width, height);
            using (var canvas = new SKCanvas(thumbnail))
            {
                var left = (width - scaledWidth) / 2;
                var top = (height - scaledHeight) / 2;
                canvas.DrawBitmap(source.SKBitmap, new SKRect(left, top, left + scaledWidth, top + scaledHeight));
            }
            return new Android.Graphics.Bitmap(thumbnail);
        }
    }
}

namespace Android.Provider
{
    public enum ThumbnailKind
    {
        MiniKind = 1,
        FullScreenKind = 2,
        MicroKind = 3
    }
}

namespace Android.OS
{
    public sealed partial class CancellationSignal : Java.Lang.Object
    {
    }

    /// <summary>
    /// Stands in for Android.OS.ParcelFileDescriptor: an open file, by its path.
    /// </summary>
    public partial class ParcelFileDescriptor : Java.Lang.Object
    {
        private ParcelFileDescriptor(Java.IO.File file)
        {
            File = file;
        }

        public Java.IO.File File { get; }

        /// <summary>
        /// The mode is ignored and no file is opened; only the path is kept once it exists, unlike
        /// Android, which opens a real descriptor.
        /// </summary>
        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode) =>
            file.Exists() ? new ParcelFileDescriptor(file) : throw new Java.IO.FileNotFoundException(file.Path);
    }

    [Flags]
    public enum ParcelFileMode
    {
        ReadOnly = 268435456,
        WriteOnly = 536870912,
        ReadWrite = 805306368
    }
}

namespace Android.Util
{
    public sealed partial class Size : Java.Lang.Object
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }
}
