// Stands in for Android.Media.ExifInterface: an image's orientation tag, read with SkiaSharp.
using System.IO;
using SkiaSharp;

namespace Android.Media
{
    public partial class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        private readonly int _orientation;

        public ExifInterface(Stream inputStream)
        {
            using var managed = new SKManagedStream(inputStream, false);
            using var codec = SKCodec.Create(managed);
            _orientation = codec == null ? 0 : (int)codec.EncodedOrigin;
        }

        public ExifInterface(string filename)
            : this(File.OpenRead(filename))
        {
        }

        /// <summary>
        /// Tags other than Orientation give defaultValue, unlike Android, which reads them all.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue) =>
            tag == TagOrientation && _orientation > 0 ? _orientation : defaultValue;
    }

    /// <summary>
    /// The EXIF orientation values.
    /// </summary>
    public enum Orientation
    {
        Undefined = 0,
        Normal = 1,
        FlipHorizontal = 2,
        Rotate180 = 3,
        FlipVertical = 4,
        Transpose = 5,
        Rotate90 = 6,
        Transverse = 7,
        Rotate270 = 8
    }
}
