// Stands in for Android.Graphics' Rect, Outline and Bitmap (the Forms platform's pieces): plain values, kept.
namespace Android.Graphics
{
    public partial class Rect
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom) => Set(left, top, right, bottom);

        public bool Contains(int x, int y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
    }

    public partial class Outline : Java.Lang.Object
    {
        public Rect Bounds { get; private set; }

        public float Radius { get; private set; }

        public float Alpha { get; set; } = 1;

        public void SetRoundRect(int left, int top, int right, int bottom, float radius)
        {
            Bounds = new Rect(left, top, right, bottom);
            Radius = radius;
        }
    }

    public partial class Bitmap
    {
        /// <summary>
        /// This gives a bitmap with no pixels, unlike Android, which has no public Bitmap
        /// constructor.
        /// </summary>
        public Bitmap()
            : this(new SkiaSharp.SKBitmap())
        {
        }
    }
}
