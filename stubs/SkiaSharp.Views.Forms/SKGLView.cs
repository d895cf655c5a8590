// Stands in for SkiaSharp.Views.Forms' SKGLView and its paint event args; it draws like the canvas
// view, in memory.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintGLSurfaceEventArgs : EventArgs
    {
        public SKPaintGLSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    /// <summary>
    /// What the platform's renderer tells the view: a touch on it, while EnableTouchEvents is on.
    /// </summary>
    public interface ISKGLViewController : IViewController
    {
        void OnTouch(SKTouchEventArgs e);
    }

    /// <summary>
    /// A view drawn by its PaintSurface handlers, again on each InvalidateSurface and size change.
    /// </summary>
    public class SKGLView : View, ISKGLViewController
    {
        public static readonly BindableProperty HasRenderLoopProperty =
            BindableProperty.Create(nameof(HasRenderLoop), typeof(bool), typeof(SKGLView), false);

        public static readonly BindableProperty EnableTouchEventsProperty =
            BindableProperty.Create(nameof(EnableTouchEvents), typeof(bool), typeof(SKGLView), false);

        public event EventHandler<SKPaintGLSurfaceEventArgs> PaintSurface;

        /// <summary>
        /// Redraw continuously; here the view is drawn only when invalidated.
        /// </summary>
        public bool HasRenderLoop
        {
            get => (bool)GetValue(HasRenderLoopProperty);
            set => SetValue(HasRenderLoopProperty, value);
        }

        public bool EnableTouchEvents
        {
            get => (bool)GetValue(EnableTouchEventsProperty);
            set => SetValue(EnableTouchEventsProperty, value);
        }

        public SKSize CanvasSize { get; private set; }

        public void InvalidateSurface() =>
            CanvasSize = SurfaceDrawer.Draw(this, CanvasSize, (surface, info) => OnPaintSurface(new SKPaintGLSurfaceEventArgs(surface, info)));

        protected virtual void OnPaintSurface(SKPaintGLSurfaceEventArgs e) => PaintSurface?.Invoke(this, e);

        /// <summary>
        /// A touch on the view, when EnableTouchEvents is on; no screen sends touches here: a caller tells them as the
        /// renderer does (ISKGLViewController).
        /// </summary>
        protected virtual void OnTouch(SKTouchEventArgs e)
        {
        }

        void ISKGLViewController.OnTouch(SKTouchEventArgs e) => OnTouch(e);

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }
}
