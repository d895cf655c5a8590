// Stands in for Android.Graphics' Rect, Outline and Bitmap: plain values, kept.
namespace Android.Graphics
{
    public partial class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom) => Set(left, top, right, bottom);

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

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

    public partial class Bitmap : Java.Lang.Object
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }
}
