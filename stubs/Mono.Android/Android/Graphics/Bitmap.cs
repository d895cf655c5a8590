// Stands in for Android.Graphics.Bitmap and BitmapFactory over SkiaSharp: images are decoded (whole, or only their
// bounds, or sampled down by InSampleSize), sized and encoded for real.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public sealed partial class Bitmap : Java.Lang.Object
    {
        internal Bitmap(SKBitmap bitmap)
        {
            SKBitmap = bitmap;
        }

        /// <summary>
        /// The pixels (SkiaSharp's bitmap) that stand-ins draw on.
        /// </summary>
        public SKBitmap SKBitmap { get; private set; }

        public int Width => SKBitmap.Width;

        public int Height => SKBitmap.Height;

        /// <summary>
        /// The config argument is ignored, so every bitmap gets SkiaSharp's default 32-bit colour
        /// type, unlike Android, which allocates Alpha8 or Rgb565 as asked.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new SKBitmap(width, height));

        /// <summary>
        /// Writes the image in the format at the quality (0-100); false where the format can't be written.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var skFormat = format switch
            {
                CompressFormat.Png => SKEncodedImageFormat.Png,
                CompressFormat.Webp or CompressFormat.WebpLossy => SKEncodedImageFormat.Webp,
                CompressFormat.WebpLossless => SKEncodedImageFormat.Webp,
                _ => SKEncodedImageFormat.Jpeg
            };
            using var data = SKBitmap.Encode(skFormat, format == CompressFormat.WebpLossless ? 100 : quality);
            if (data == null)
            {
                return false;
            }
            data.SaveTo(stream);
            return true;
        }

        public void Recycle()
        {
            SKBitmap?.Dispose();
            SKBitmap = null;
        }

        protected override void Dispose(bool disposing)
        {
            Recycle();
            base.Dispose(disposing);
        }

        public enum CompressFormat
        {
            Jpeg,
            Png,
            Webp,
            WebpLossless,
            WebpLossy
        }

        public enum Config
        {
            Alpha8,
            Rgb565,
            Argb8888
        }
    }

    public partial class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeFile(string pathName, Options opts = null)
        {
            using var stream = File.OpenRead(pathName);
            return DecodeStream(stream, null, opts);
        }

        /// <summary>
        /// With InJustDecodeBounds only the size is read (into OutWidth/OutHeight) and null is given back.
        /// </summary>
        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            using var managed = new SKManagedStream(stream, false);
            using var codec = SKCodec.Create(managed);
            if (codec == null)
            {
                return null;
            }
            if (opts != null)
            {
                opts.OutWidth = codec.Info.Width;
                opts.OutHeight = codec.Info.Height;
                opts.OutMimeType = "image/" + codec.EncodedFormat.ToString().ToLowerInvariant();
                if (opts.InJustDecodeBounds)
                {
                    return null;
                }
            }
            var bitmap = SKBitmap.Decode(codec);
            // Any sample above 1 divides both sides directly, so 3 turns 300×200 into 100×66,
            // while Android rounds InSampleSize down to a power of two.
            var sample = Math.Max(1, opts?.InSampleSize ?? 1);
            if (sample > 1)
            {
                var scaled = bitmap.Resize(new SKImageInfo(Math.Max(1, bitmap.Width / sample), Math.Max(1, bitmap.Height / sample)), SKFilterQuality.Medium);
                bitmap.Dispose();
                bitmap = scaled;
            }
            return new Bitmap(bitmap);
        }

        public partial class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }

            public int InSampleSize { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }

            public string OutMimeType { get; set; }
        }
    }
}
