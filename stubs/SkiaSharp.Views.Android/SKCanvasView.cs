// Stands in for SkiaSharp.Views.Android's SKCanvasView: invalidated, it draws in memory at its size (when it
// has one), raising PaintSurface with the surface; nothing reaches a screen.
using System;
using Android.Content;

namespace SkiaSharp.Views.Android
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : global::Android.Views.View
    {
        public SKCanvasView(Context context) : base(context)
        {
        }

        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public new void Invalidate()
        {
            base.Invalidate();
            if (Width <= 0 || Height <= 0)
            {
                return;
            }

            var info = new SKImageInfo(Width, Height);
            using var surface = SKSurface.Create(info);
            PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
        }
    }
}
