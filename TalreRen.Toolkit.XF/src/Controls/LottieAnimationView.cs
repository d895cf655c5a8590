/*
 * Plays a Lottie animation read from a stream on a Skia GL surface, scaled to fit the view and
 * centered in it. Setting the stream or the repeat mode, or attaching the view to a parent,
 * reloads the animation. A reload disposes the old animation, stops the timer, resets the
 * stopwatch, parses the stream again and starts a one-shot frame timer. Each timer tick
 * invalidates the surface, and each paint draws the frame for the stopwatch time scaled by Speed,
 * then starts the timer again. When the scaled time passes the animation's duration, the view
 * either stops or loops, depending on RepeatMode, and raises OnFinishedAnimation on the main
 * thread.
 */
using ReactiveUI;
using System.Reactive.Linq;
using System;

using Xamarin.CommunityToolkit.Extensions;

using Xamarin.Forms;

using System.Timers;
using TalreRen.Toolkit.XF.Extensions;
using SkiaSharp.Views.Forms;
using Skia = SkiaSharp.Views.Forms;
using System.Diagnostics;
using System.Reactive;

namespace TalreRen.Toolkit.XF.Controls
{
    public class LottieAnimationView : Skia.SKGLView
    {
        private SkiaSharp.Skottie.Animation _animation;
        private Timer _renderingTimer;

        public static readonly BindableProperty LottieAnimationStreamProperty = BindableProperty.Create(
            nameof(LottieAnimationStream),
            typeof(System.IO.Stream),
            typeof(LottieAnimationView),
            defaultValue: default(System.IO.Stream)
        );
        public System.IO.Stream LottieAnimationStream
        {
            get => (System.IO.Stream)GetValue(LottieAnimationStreamProperty);
            set => SetValue(LottieAnimationStreamProperty, value);
        }

        public static readonly BindableProperty RepeatModeProperty = BindableProperty.Create(
            nameof(RepeatMode),
            typeof(RepeatMode),
            typeof(LottieAnimationView),
            defaultValue: RepeatMode.Restart
        );
        public RepeatMode RepeatMode
        {
            get => (RepeatMode)GetValue(RepeatModeProperty);
            set => SetValue(RepeatModeProperty, value);
        }

        public static readonly BindableProperty SpeedProperty = BindableProperty.Create(
            nameof(Speed),
            typeof(double),
            typeof(LottieAnimationView),
            defaultValue: 1.0
        );
        public double Speed
        {
            get => (double)GetValue(SpeedProperty);
            set => SetValue(SpeedProperty, value);
        }

        /// <summary>
        /// Raised each time playback passes the end of the animation. When RepeatMode is not
        /// Restart, this happens on every loop.
        /// </summary>
        public EventHandler OnFinishedAnimation;
        private readonly Stopwatch _watch = new Stopwatch();

        public LottieAnimationView()
        {
        }

        /// <summary>
        /// Only the stream and the repeat mode trigger a reload. Speed needs none because it is
        /// read on every paint.
        /// </summary>
        protected override void OnPropertyChanged( [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null )
        {
            base.OnPropertyChanged( propertyName );

            if ( propertyName == LottieAnimationStreamProperty.PropertyName )
            {
                UpdateAnimation();
            }
            else if ( propertyName == RepeatModeProperty.PropertyName )
            {
                UpdateAnimation();
            }
        }

        protected override void OnPaintSurface( Skia.SKPaintGLSurfaceEventArgs e )
        {
            base.OnPaintSurface( e );

            var canvas = e.Surface.Canvas;
            var size = CanvasSize;

            // Drawing the background with the Src blend mode replaces the previous frame's pixels
            // rather than blending over them.
            canvas.DrawColor( BackgroundColor.ToSKColor() , SkiaSharp.SKBlendMode.Src );
            DrawAnimationOnCanvas( canvas , size.Width , size.Height );
        }

        /// <summary>
        /// Detaching the view stops the timer, so no more invalidations are queued. Reattaching it
        /// reloads the animation from its first frame.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            if (Parent == null)
            {
                StopRenderringTimer();
            }
            else
            {
                UpdateAnimation();
            }
        }

        private void UpdateAnimation()
        {
            // The previous animation is disposed before a new one replaces it, because each reload
            // creates a new Animation.
            _animation?.Dispose();
            _animation = null;

            StopRenderringTimer();
            _watch.Reset();

            if ( LottieAnimationStream == null )
            {
                return;
            }

            // The same stream object is parsed again on every reload, so it is repositioned before
            // parsing.
            LottieAnimationStream.TrySeekOrigin();

            // If parsing fails, the method returns before a timer is created, so paints draw only
            // the background.
            if ( SkiaSharp.Skottie.Animation.TryCreate( LottieAnimationStream , out _animation ) )
            {
                _animation.Seek( 0.0 );
            }
            else
            {
                return;
            }

            // One frame interval, with a floor of 1/60 s: at 30 fps it is about 33.3 ms, and at
            // 120 fps it is clamped from 8.3 ms to 16.7 ms. Because AutoReset is false, the timer
            // fires once, and the next tick waits until a paint restarts it.
            _renderingTimer = new Timer
            {
                Interval = TimeSpan.FromSeconds( Math.Max( 0.016666666666666666 , 1.0 / _animation.Fps ) ).TotalMilliseconds ,
                AutoReset = false
            };
            _renderingTimer.Elapsed += AnnimationTimerEllapsed;
            _renderingTimer.Start();
        }

        private void AnnimationTimerEllapsed( object sender , ElapsedEventArgs e )
        {
            InvalidateSurface();
        }

        private void DrawAnimationOnCanvas( SkiaSharp.SKCanvas canvas , float canvasWidth , float canvasHeight )
        {
            if ( _animation != null )
            {
                // The stopwatch is reset on reload, so a replaced animation starts from its first
                // frame.
                if ( !_watch.IsRunning )
                {
                    _watch.Start();
                }

                // Animation time is the real elapsed time scaled by Speed: 2 s elapsed at speed
                // 1.5 gives 3 s.
                var progressTime = _watch.Elapsed * Speed;
                if ( progressTime > _animation.Duration )
                {
                    // In Restart mode, the stopwatch stops and the timer is released, so this is
                    // the last frame drawn. In any other mode, the stopwatch restarts and the next
                    // paint begins near time zero. This frame still seeks to the time computed
                    // above.
                    if (this.RepeatMode == RepeatMode.Restart)
                    {
                        _watch.Stop();
                        StopRenderringTimer();
                    }
                    else
                    {
                        _watch.Restart();
                    }
                    // The finished handlers are queued on the main thread and run after this paint
                    // returns.
                    this.Dispatcher.BeginInvokeOnMainThread(
                        () =>
                        {
                            OnFinishedAnimation?.Invoke( this , EventArgs.Empty );
                        }
                    );
                }

                _animation.SeekFrameTime( Convert.ToSingle( progressTime.TotalSeconds ) );

                var aSize = _animation.Size;
                // Fits the animation inside the canvas while keeping its aspect ratio: a 200x100
                // animation on a 400x300 canvas gets scale min(2, 3) = 2, draws at 400x200 with dx
                // = 0 and dy = 50.
                var scale = Math.Min( canvasWidth / aSize.Width , canvasHeight / aSize.Height ); //  Center image
                var dWidth = aSize.Width * scale;
                var dHeight = aSize.Height * scale;
                var dx = Convert.ToSingle( canvasWidth - dWidth ) / 2;
                var dy = Convert.ToSingle( canvasHeight - dHeight ) / 2;
                _animation.Render( canvas , SkiaSharp.SKRect.Create( dx , dy , dWidth , dHeight ) );

                // Restarting the one-shot timer here schedules the next frame. It does nothing
                // after StopRenderringTimer has cleared the field.
                _renderingTimer?.Start();
            }
        }

        /// <summary>
        /// Unsubscribing and clearing the field keeps a stopped timer from invalidating the surface
        /// or being restarted by DrawAnimationOnCanvas.
        /// </summary>
        private void StopRenderringTimer()
        {
            if ( _renderingTimer != null )
            {
                _renderingTimer.Elapsed -= AnnimationTimerEllapsed;
                _renderingTimer.Stop();
                _renderingTimer = null;
            }
        }
    }
}
