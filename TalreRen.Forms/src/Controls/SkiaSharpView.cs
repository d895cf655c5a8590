/*
 * An OpenGL-backed SkiaSharp Forms view that hands each paint pass's canvas to a caller-supplied
 * drawing delegate and turns SkiaSharp touch callbacks into four phase-specific events. Callers
 * request a redraw through InvalidateSurfaceView, which leads to OnPaintSurface running the
 * delegate.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;

namespace TalreRen.Forms.Controls
{
    public class SkiaSharpView : SKGLView
    {
        public Action<SKCanvas> RenderingDelegate
        {
            get;
            set;
        }

        public event EventHandler<TouchesEventArgs> TouchEventBegan;

        public event EventHandler<TouchesEventArgs> TouchEventMoved;

        public event EventHandler<TouchesEventArgs> TouchEventEnded;

        public event EventHandler<TouchesEventArgs> TouchEventCancelled;
        
        public void InvalidateSurfaceView()
        {
            InvalidateSurface();
        }


        protected override void OnPaintSurface(SKPaintGLSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);

            // With no delegate set, this method draws nothing and does not clear the canvas.
            RenderingDelegate?.Invoke(e.Surface.Canvas);
        }

        protected override void OnTouch(SKTouchEventArgs e)
        {
            base.OnTouch(e);
            // Each callback yields a wrapper with exactly one point, so a touch with id 3 arrives
            // as the string "3" with its location.
            var touchEventArgs = new TouchesEventArgs(new[] { new TouchEventArgs(e.Id.ToString(), e.Location) });
            switch (e.ActionType)
            {
                case SKTouchAction.Pressed:
                    TouchEventBegan?.Invoke(this, touchEventArgs);
                    break;
                case SKTouchAction.Moved:
                    TouchEventMoved?.Invoke(this, touchEventArgs);
                    break;
                case SKTouchAction.Released:
                    TouchEventEnded?.Invoke(this, touchEventArgs);
                    break;
                case SKTouchAction.Cancelled:
                    TouchEventCancelled?.Invoke(this, touchEventArgs);
                    break;
                // Other actions, such as Entered, Exited or WheelChanged, raise no event and are
                // reported as unhandled.
                default:
                    e.Handled = false;
                    return;
            }

            // Marking the four handled phases as handled is what lets SkiaSharp keep delivering
            // Moved and Released for the same touch.
            e.Handled = true;
        }
    }

    public class TouchEventArgs
    {
        public TouchEventArgs(string id, SKPoint location)
        {
            Id = id;
            Location = location;
        }

        public string Id { get; }

        public SKPoint Location { get; }
    }

    public class TouchesEventArgs
    {
        public TouchesEventArgs(IEnumerable<TouchEventArgs> touchEventArgs)
        {
            TouchEventArgs = touchEventArgs;
        }

        /// <summary>
        /// Holds whatever sequence was passed in; SkiaSharpView always passes a one-element array.
        /// </summary>
        public IEnumerable<TouchEventArgs> TouchEventArgs { get; }
    }
}
