/*
 * A Skia canvas base class for gradient progress bars that works in either a determinate or an
 * indeterminate mode. Bindable properties hold the appearance. Most of them redraw the surface
 * when they change, while IsIndeterminate and the animation duration restart the animation. Every
 * paint clears the canvas, fills a rounded background and then calls one of two abstract paint
 * hooks chosen by IsIndeterminate. In indeterminate mode a looping two-part animation asks the
 * subclass for a rectangle on each tick and stores it in a field, and the next paint passes that
 * field to the indeterminate hook.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// Subclasses supply the bar geometry and drawing; this class owns the properties, the
    /// background fill, the pixel scale and the animation loop.
    /// </summary>
    public abstract class BaseGradientProgressBar : SKCanvasView
    {
        /// <summary>
        /// Changing this does not redraw through a property callback; OnPropertyChanged routes it
        /// to UpdateIsIndeterminate, which starts or stops the animation and then redraws.
        /// </summary>
        public static BindableProperty IsIndeterminateProperty = BindableProperty.Create(
            propertyName: nameof(IsIndeterminate),
            returnType: typeof(bool),
            declaringType: typeof(BaseGradientProgressBar),
            defaultValue: default(bool),
            defaultBindingMode: BindingMode.OneWay,
            validateValue: (bindable, value) => value != null);

        public bool IsIndeterminate
        {
            get => (bool)GetValue(IsIndeterminateProperty);
            set => SetValue(IsIndeterminateProperty, value);
        }

        /// <summary>
        /// The duration is in milliseconds for one full cycle of both animation parts; the creator
        /// makes the default 1000. A change restarts the animation rather than just redrawing.
        /// </summary>
        public static BindableProperty IndeterminateAnimationDurationProperty = BindableProperty.Create(
            propertyName: nameof(IndeterminateAnimationDuration),
            returnType: typeof(double),
            declaringType: typeof(BaseGradientProgressBar),
            defaultValue: null,
            defaultValueCreator: (bindable) => TimeSpan.FromSeconds(1.0).TotalMilliseconds);

        public double IndeterminateAnimationDuration
        {
            get => (double)GetValue(IndeterminateAnimationDurationProperty);
            set => SetValue(IndeterminateAnimationDurationProperty, value);
        }

        /// <summary>
        /// The value is read as a fraction of the bar, so 0.42 fills 42 percent of the width in the
        /// horizontal subclass; it is not clamped here.
        /// </summary>
        public static BindableProperty PercentageProperty = BindableProperty.Create(
            propertyName: nameof(Percentage),
            returnType: typeof(float),
            declaringType: typeof(BaseGradientProgressBar),
            defaultValue: 0.0f,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: (bindable, value) => value != null,
            propertyChanged: OnPropertyChangedInvalidate);

        public float Percentage
        {
            get => (float)GetValue(PercentageProperty);
            set => SetValue(PercentageProperty, value);
        }

        /// <summary>
        /// This is a .NET numeric format string applied to Percentage, so the default "0%"
        /// multiplies by 100 and rounds, turning 0.42 into "42%".
        /// </summary>
        public static BindableProperty PercentageFormatProperty = BindableProperty.Create(
           propertyName: nameof(PercentageFormat),
           returnType: typeof(string),
           declaringType: typeof(BaseGradientProgressBar),
           defaultValue: "0%",
           defaultBindingMode: BindingMode.OneWay,
           validateValue: (bindable, value) => value != null,
           propertyChanged: OnPropertyChangedInvalidate);

        public string PercentageFormat
        {
            get => (string)GetValue(PercentageFormatProperty);
            set => SetValue(PercentageFormatProperty, value);
        }

        /// <summary>
        /// The radius is in device-independent units and is multiplied by the canvas scale at paint
        /// time; the validator rejects negative values.
        /// </summary>
        public static BindableProperty CornerRadiusProperty = BindableProperty.Create(
           propertyName: nameof(CornerRadius),
           returnType: typeof(float),
           declaringType: typeof(BaseGradientProgressBar),
           defaultValue: 5.0f,
           defaultBindingMode: BindingMode.OneWay,
           validateValue: (bindable, value) => value != null && (float)value >= 0.0f,
           propertyChanged: OnPropertyChangedInvalidate);

        public float CornerRadius
        {
            get => (float)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public static BindableProperty BarBackgroundColorProperty = BindableProperty.Create(
           propertyName: nameof(BarBackgroundColor),
           returnType: typeof(Xamarin.Forms.Color),
           declaringType: typeof(BaseGradientProgressBar),
           defaultValue: Xamarin.Forms.Color.White,
           defaultBindingMode: BindingMode.OneWay,
           validateValue: (bindable, value) => value != null,
           propertyChanged: OnPropertyChangedInvalidate);

        public Xamarin.Forms.Color BarBackgroundColor
        {
            get => (Xamarin.Forms.Color)GetValue(BarBackgroundColorProperty);
            set => SetValue(BarBackgroundColorProperty, value);
        }

        /// <summary>
        /// Like CornerRadius, this size is multiplied by the canvas scale before it is used as a
        /// pixel text size.
        /// </summary>
        public static BindableProperty FontSizeProperty = BindableProperty.Create(
            propertyName: nameof(FontSize),
            returnType: typeof(float),
            declaringType: typeof(BaseGradientProgressBar),
            defaultValue: 12.0f,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: (bindable, value) => value != null && (float)value >= 0.0f,
            propertyChanged: OnPropertyChangedInvalidate);

        public float FontSize
        {
            get => (float)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public static BindableProperty GradientStartColorProperty = BindableProperty.Create(
           propertyName: nameof(GradientStartColor),
           returnType: typeof(Xamarin.Forms.Color),
           declaringType: typeof(BaseGradientProgressBar),
           defaultValue: Xamarin.Forms.Color.Purple,
           defaultBindingMode: BindingMode.OneWay,
           validateValue: (bindable, value) => value != null,
           propertyChanged: OnPropertyChangedInvalidate);

        public Xamarin.Forms.Color GradientStartColor
        {
            get => (Xamarin.Forms.Color)GetValue(GradientStartColorProperty);
            set => SetValue(GradientStartColorProperty, value);
        }

        public static BindableProperty GradientEndColorProperty = BindableProperty.Create(
           propertyName: nameof(GradientEndColor),
           returnType: typeof(Xamarin.Forms.Color),
           declaringType: typeof(BaseGradientProgressBar),
           defaultValue: Xamarin.Forms.Color.Blue,
           defaultBindingMode: BindingMode.OneWay,
           validateValue: (bindable, value) => value != null,
           propertyChanged: OnPropertyChangedInvalidate);

        public Xamarin.Forms.Color GradientEndColor
        {
            get => (Xamarin.Forms.Color)GetValue(GradientEndColorProperty);
            set => SetValue(GradientEndColorProperty, value);
        }

        public static BindableProperty TextColorProperty = BindableProperty.Create(
           propertyName: nameof(TextColor),
           returnType: typeof(Xamarin.Forms.Color),
           declaringType: typeof(BaseGradientProgressBar),
           defaultValue: Xamarin.Forms.Color.Blue,
           defaultBindingMode: BindingMode.OneWay,
           validateValue: (bindable, value) => value != null,
           propertyChanged: OnPropertyChangedInvalidate);

        public Xamarin.Forms.Color TextColor
        {
            get => (Xamarin.Forms.Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// The horizontal subclass switches to this color when the percentage text cannot be
        /// centred inside the filled part and is drawn over the whole bar instead.
        /// </summary>
        public static BindableProperty AlternativeTextColorProperty = BindableProperty.Create(
           propertyName: nameof(AlternativeTextColor),
           returnType: typeof(Xamarin.Forms.Color),
           declaringType: typeof(BaseGradientProgressBar),
           defaultValue: Xamarin.Forms.Color.Blue,
           defaultBindingMode: BindingMode.OneWay,
           validateValue: (bindable, value) => value != null,
           propertyChanged: OnPropertyChangedInvalidate);

        public Xamarin.Forms.Color AlternativeTextColor
        {
            get => (Xamarin.Forms.Color)GetValue(AlternativeTextColorProperty);
            set => SetValue(AlternativeTextColorProperty, value);
        }

        /// <summary>
        /// This is the shared change callback for the appearance properties; it only schedules a
        /// repaint, which makes OnPaintSurface read every property again.
        /// </summary>
        private static void OnPropertyChangedInvalidate(BindableObject bindable, object oldvalue, object newvalue)
        {
            var prgressBar = (BaseGradientProgressBar)bindable;
            if (oldvalue != newvalue)
                prgressBar.InvalidateSurface();
        }
        /// <summary>
        /// Both the mode and the duration go through UpdateIsIndeterminate, because the animation
        /// captures the duration when it is built and has to be rebuilt to pick up a new one.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsIndeterminateProperty.PropertyName)
                UpdateIsIndeterminate();
            else if (propertyName == IndeterminateAnimationDurationProperty.PropertyName)
                UpdateIsIndeterminate();
        }

        /// <summary>
        /// Both hooks run after the background is drawn; cornerRadius has already been multiplied
        /// by scale, so it is in pixels.
        /// </summary>
        protected abstract void PaintSurfaceForDeterminateProgressBar(SKImageInfo info, SKCanvas canvas, float scale, float cornerRadius);
        protected abstract void PaintSurfaceForIndeterminateProgressBar(SKImageInfo info, SKCanvas canvas, float scale, float cornerRadius, SKRect progressBarRect);

        private const string _indeterminateAnimationKey = "IndeterminateAnimation";

        /// <summary>
        /// This records the surface size from the latest paint so that animation ticks, which run
        /// outside painting, compute rectangles in pixel units. Until the first paint it holds the
        /// struct default.
        /// </summary>
        private SKImageInfo _surfaceSKImageInfo;

        /// <summary>
        /// The animation callbacks write this rectangle and the indeterminate paint hook reads it,
        /// so a redraw shows the most recent tick.
        /// </summary>
        private SKRect _indeterminateProgressBarRect;

        /// <summary>
        /// Each hook receives a progress from 0 to 1 within its half of the cycle: part 1 covers
        /// the first half of the duration and part 2 the second half.
        /// </summary>
        protected abstract SKRect CalculateProgressBarRectIndeterminateAnimationPart1(double progress, SKImageInfo info);
        protected abstract SKRect CalculateProgressBarRectIndeterminateAnimationPart2(double progress, SKImageInfo info);

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);

            // Surface size is stored before drawing so later animation ticks use the current
            // canvas dimensions.
            _surfaceSKImageInfo = e.Info;

            var info = e.Info;
            var canvas = e.Surface.Canvas;

            var width = (float)Width;
            // This converts device-independent units to pixels: with a Width of 200 and a canvas
            // 600 pixels wide, scale is 3 and the default radius of 5 becomes 15.
            var scale = CanvasSize.Width / width;
            var cornerRadius = CornerRadius * scale;

            // The canvas is cleared first, so pixels from the previous frame do not show through
            // rounded corners or an indeterminate rectangle that has moved.
            canvas.Clear();

            var rect = new SKRoundRect(new SKRect(0, 0, info.Width, info.Height), cornerRadius, cornerRadius);
            var paint = new SKPaint
            {
                Color = BarBackgroundColor.ToSKColor(),
                IsAntialias = true
            };

            canvas.DrawRoundRect(rect, paint);

            // Determinate mode draws from Percentage, and indeterminate mode draws the stored
            // animation rectangle.
            if (!IsIndeterminate)
                PaintSurfaceForDeterminateProgressBar(info, canvas, scale, cornerRadius);
            else
                PaintSurfaceForIndeterminateProgressBar(info, canvas, scale, cornerRadius, _indeterminateProgressBarRect);
        }

        /// <summary>
        /// This stops any running animation, rebuilds it if the control is still indeterminate, and
        /// always finishes with a repaint so a switch back to determinate is drawn at once.
        /// </summary>
        protected virtual void UpdateIsIndeterminate()
        {
            // Aborting by key first keeps a restart from stacking two animations under the same
            // name.
            this.AbortAnimation(_indeterminateAnimationKey);
            if (IsIndeterminate)
            {
                // The duration is truncated to whole milliseconds because Commit takes a uint
                // length.
                var totalAnimationDuration = (uint)IndeterminateAnimationDuration;
                var fullAnimation = new Animation();

                var firstPartAnimationDuration = 0.5 * totalAnimationDuration;
                var firstPartAnimation = new Animation(
                    (v) =>
                    {
                        // v runs from 0 up to half the duration, so dividing gives progress from 0
                        // to 1; with 1000 ms, v = 250 gives 0.5.
                        var progress = (float)(v / firstPartAnimationDuration);
                        var rect = CalculateProgressBarRectIndeterminateAnimationPart1(progress, _surfaceSKImageInfo);
                        _indeterminateProgressBarRect = rect;
                        InvalidateSurface();
                    },
                    start: 0,
                    end: firstPartAnimationDuration);
                // The first animation is mapped onto the first half of the cycle's 0 to 1
                // timeline.
                fullAnimation.Add(0, 0.5, firstPartAnimation);

                var secondPartAnimationDuration = 0.5 * totalAnimationDuration;
                var secondPartAnimation = new Animation(
                    (v) =>
                    {
                        var progress = (float)(v / secondPartAnimationDuration);
                        var rect = CalculateProgressBarRectIndeterminateAnimationPart2(progress, _surfaceSKImageInfo);
                        _indeterminateProgressBarRect = rect;
                        InvalidateSurface();
                    },
                    start: 0,
                    end: secondPartAnimationDuration);
                // The second animation takes the remaining half, so the cycle runs grow-then-move,
                // and each part rescales its own progress from 0.
                fullAnimation.Add(0.5, 1.0, secondPartAnimation);

                // Commit ticks about every 16 ms, and the repeat callback always returning true
                // makes the cycle loop until UpdateIsIndeterminate aborts it.
                fullAnimation.Commit(this, _indeterminateAnimationKey, 16, totalAnimationDuration, null, null, () => true);
            }

            InvalidateSurface();
        }
    }
}
