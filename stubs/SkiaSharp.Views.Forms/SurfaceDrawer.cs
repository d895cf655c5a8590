// Part of the SkiaSharp.Views.Forms stand-in: draws a view's surface in memory at its laid-out size
// (one pixel a unit), as there is no screen here.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    internal static class SurfaceDrawer
    {
        /// <summary>
        /// Paints a surface of the view's size and gives that size; a view with no size yet is not
        /// painted and keeps its old canvas size.
        /// </summary>
        public static SKSize Draw(VisualElement view, SKSize canvasSize, Action<SKSurface, SKImageInfo> paint)
        {
            if (view.Width <= 0 || view.Height <= 0)
            {
                return canvasSize;
            }

            var info = new SKImageInfo((int)Math.Ceiling(view.Width), (int)Math.Ceiling(view.Height));
            using (var surface = SKSurface.Create(info))
            {
                paint(surface, info);
            }

            return new SKSize(info.Width, info.Height);
        }
    }
}
