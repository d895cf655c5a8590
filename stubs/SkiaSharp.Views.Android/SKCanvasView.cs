// Stands in for SkiaSharp.Views.Android's SKCanvasView and its paint event args: an Android view whose
// PaintSurface handlers would draw it; nothing is drawn here, so the event is not raised.
using System;
using Android.Content;

namespace SkiaSharp.Views.Android
{
    public partial class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    public partial class SKCanvasView : global::Android.Views.View
    {
        public SKCanvasView(Context context)
            : base(context)
        {
        }

        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;
    }
}
