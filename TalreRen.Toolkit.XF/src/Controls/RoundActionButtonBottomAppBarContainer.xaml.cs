/*
 * Lays out a bottom bar whose action view sits centred on the bar's top edge, and paints the bar
 * with SkiaSharp so that a rounded notch surrounds that view. Setting Button or ShowButton runs
 * UpdateButton through OnPropertyChanged, which adds or removes the view and asks the Skia view to
 * repaint; a Color change only repaints. The paint handler reads the placed view's size and
 * position, scales them to canvas pixels and fills one closed path: the bar minus the notch.
 * _placedButton carries state between updates by remembering which view was last placed.
 */
using SkiaSharp.Views.Forms;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoundActionButtonBottomAppBarContainer : RelativeLayout
    {
        /// <summary>
        /// The view floated over the bar; assigning a different one removes the previously placed
        /// view from the children.
        /// </summary>
        public static readonly BindableProperty ButtonProperty =
            BindableProperty.Create("Button", typeof(View), typeof(RoundActionButtonBottomAppBarContainer), default(View), BindingMode.TwoWay);

        /// <summary>
        /// When false the view leaves the children but stays assigned, and the bar paints as a
        /// plain fill.
        /// </summary>
        public static readonly BindableProperty ShowButtonProperty =
            BindableProperty.Create("ShowButton", typeof(bool), typeof(RoundActionButtonBottomAppBarContainer), true, BindingMode.TwoWay);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create("Color", typeof(Color), typeof(RoundActionButtonBottomAppBarContainer), null, BindingMode.TwoWay);

        /// <summary>
        /// Extra gap, in layout units, added to the notch radius beyond half the view's height and
        /// its bottom margin.
        /// </summary>
        public static readonly BindableProperty CradleMarginProperty =
            BindableProperty.Create("CradleMargin", typeof(double), typeof(RoundActionButtonBottomAppBarContainer), null, BindingMode.TwoWay);

        /// <summary>
        /// Horizontal distance, in layout units, between the notch circle and the control point of
        /// each rounded shoulder; scaled to pixels before use.
        /// </summary>
        public static readonly BindableProperty CradleRoundedCornerRadiusProperty =
            BindableProperty.Create("CradleRoundedCornerRadius", typeof(double), typeof(RoundActionButtonBottomAppBarContainer), null, BindingMode.TwoWay);

        public RoundActionButtonBottomAppBarContainer()
        {
            InitializeComponent();

            // Must follow InitializeComponent because it repaints ActionButtonBackgroundSkiaView,
            // which only exists afterwards.
            UpdateButton();
        }

        public View Button
        {
            get => (View)GetValue(ButtonProperty);
            set => SetValue(ButtonProperty, value);
        }

        public bool ShowButton
        {
            get => (bool)GetValue(ShowButtonProperty);
            set => SetValue(ShowButtonProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double CradleMargin
        {
            get => (double)GetValue(CradleMarginProperty);
            set => SetValue(CradleMarginProperty, value);
        }

        public double CradleRoundedCornerRadius
        {
            get => (double)GetValue(CradleRoundedCornerRadiusProperty);
            set => SetValue(CradleRoundedCornerRadiusProperty, value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ButtonProperty.PropertyName || propertyName == ShowButtonProperty.PropertyName)
            {
                UpdateButton();
            }
            else if (propertyName == ColorProperty.PropertyName)
            {
                // Colour affects only painting, not layout, so a repaint is enough.
                ActionButtonBackgroundSkiaView?.InvalidateSurface();
            }
        }

        /// <summary>
        /// The view added by the last UpdateButton call, kept so a replaced view can still be found
        /// and removed.
        /// </summary>
        private View _placedButton;

        private void UpdateButton()
        {
            // The current view is never removed here, so reassigning the same view does not take
            // it out first.
            if (_placedButton != null && _placedButton != Button && Children.Contains(_placedButton))
            {
                Children.Remove(_placedButton);
            }

            _placedButton = Button;

            if (Button == null)
            {
                return;
            }

            if (ShowButton == false)
            {
                if (Children.Contains(Button))
                {
                    Children.Remove(Button);
                }
            }
            else
            {
                // Clears any bounds constraint on the view so the x and y constraints below set
                // its position.
                RelativeLayout.SetBoundsConstraint(Button, null);

                Constraint yConstraint = Constraint.RelativeToParent(p =>
                {
                    double buttonHeight = 0.0;

                    if (Button.Height > 0)
                    {
                        buttonHeight = Button.Height;
                    }
                    else
                    {
                        // Before the first layout Height is 0, so the minimum measured size is
                        // used instead.
                        buttonHeight = Button.Measure(p.Width, p.Height).Minimum.Height;
                    }

                    // Lifts the view by half its height so its centre lies on the bar's top edge,
                    // e.g. a height of 56 gives y = -28.
                    return -0.5 * buttonHeight;
                });

                Constraint xConstraint = Constraint.RelativeToParent(p =>
                {
                    double buttonWidth = 0.0;

                    if (Button.Width > 0)
                    {
                        buttonWidth = Button.Width;
                    }
                    else
                    {
                        buttonWidth = Button.Measure(p.Width, p.Height).Minimum.Width;
                    }

                    // Centres the view horizontally, e.g. a 360-wide bar and a 56-wide view give x
                    // = 152.
                    return (p.Width - buttonWidth) / 2.0;
                });

                Children.Add(Button, xConstraint, yConstraint);
            }

            ActionButtonBackgroundSkiaView.InvalidateSurface();
        }

        private void ActionButtonBackgroundSkiaView_PaintSurface(object sender, SKPaintGLSurfaceEventArgs e)
        {
            SkiaSharp.SKCanvas canvas = e.Surface.Canvas;
            canvas.Clear(SkiaSharp.SKColors.Transparent);

            SkiaSharp.SKColor color;

            // A default colour, or a hex string SkiaSharp cannot parse, paints nothing.
            if (Color.IsDefault ||
                !SkiaSharp.SKColor.TryParse(Color.ToHex(), out color))
            {
                color = SkiaSharp.SKColors.Transparent;
            }

            // With no visible view, or no SKGLView to scale by, the whole bar is filled with no
            // notch.
            if (Button == null ||
                ShowButton == false ||
                !(sender is SKGLView skView))
            {
                canvas.Clear(color);
                return;
            }

            float x1 = canvas.LocalClipBounds.Width;
            float y1 = canvas.LocalClipBounds.Height;

            float x0 = 0f;
            float y0 = 0f;

            float x2 = x1;
            float y2 = y1;

            double systemButtonHeight = Button.Height;
            double systemButtonWidth = Button.Width;

            // Falls back to the measured minimum size when the view has not been laid out yet.
            if (systemButtonHeight <= 0 || systemButtonWidth <= 0)
            {
                SizeRequest sizeRequest = Button.Measure(Width, Height, MeasureFlags.None);
                systemButtonHeight = sizeRequest.Minimum.Height;
                systemButtonWidth = sizeRequest.Minimum.Width;
            }

            double systemButtonCenterX = Button.X + (systemButtonWidth / 2.0);
            double systemButtonCenterY = Button.Y + (systemButtonHeight / 2.0);

            // The notch radius in layout units, e.g. height 56, bottom margin 4 and CradleMargin 8
            // give 28 + 4 + 8 = 40.
            double systemRadius = systemButtonHeight / 2.0 + Button.Margin.Bottom + CradleMargin;

            double buttonCenterX = ToCanvasCoordinateSystem(skView, systemButtonCenterX);
            double buttonCenterY = ToCanvasCoordinateSystem(skView, systemButtonCenterY);

            double radius = ToCanvasCoordinateSystem(skView, systemRadius);

            SkiaSharp.SKPoint point = new SkiaSharp.SKPoint(Convert.ToSingle(buttonCenterX), Convert.ToSingle(buttonCenterY));

            // Fixed length in canvas pixels, not scaled, of the straight run from each shoulder's
            // control point out to its start point.
            double conerRadius = 15;
            double interpolationSlope = ToCanvasCoordinateSystem(skView, CradleRoundedCornerRadius);

            // Works relative to the circle's centre: (p, q) is the left shoulder's control point
            // on the top edge, a distance interpolationSlope beyond the circle.
            double a = radius;
            double p = -1.0 * a - interpolationSlope;
            double q = y0 - buttonCenterY;

            // Solves x·p + y·q = a² with x² + y² = a² for the two points where a line from (p, q)
            // touches the circle. Example: a = 40, slope 20, q = 0 gives p = -60 and x = 1600 /
            // -60 ≈ -26.67.
            double xwssqrt = Math.Sqrt(Math.Pow(q, 2.0) * Math.Pow(a, 2.0) * (Math.Pow(p, 2.0) + Math.Pow(q, 2.0) - Math.Pow(a, 2.0)));
            double x1plus = (p * Math.Pow(a, 2.0) - xwssqrt) / (Math.Pow(p, 2.0) + Math.Pow(q, 2.0));
            double x2plus = (p * Math.Pow(a, 2.0) + xwssqrt) / (Math.Pow(p, 2.0) + Math.Pow(q, 2.0));

            // Only the positive root is taken; with the example above y ≈ 29.81, below the centre
            // in canvas coordinates.
            double y1plus = Math.Sqrt(Math.Pow(a, 2.0) - Math.Pow(x1plus, 2.0));
            double y2plus = Math.Sqrt(Math.Pow(a, 2.0) - Math.Pow(x2plus, 2.0));

            SkiaSharp.SKPoint[] points = new SkiaSharp.SKPoint[6];
            points[0] = new SkiaSharp.SKPoint(Convert.ToSingle(p - conerRadius), Convert.ToSingle(q));
            points[1] = new SkiaSharp.SKPoint(Convert.ToSingle(p), Convert.ToSingle(q));

            // For negative q the candidate with the smaller y is chosen, otherwise the larger.
            double sign = (q < 0) ? -1.0 : 1.0;
            points[2] = ((sign * y1plus) > (sign * y2plus)) ? new SkiaSharp.SKPoint(Convert.ToSingle(x1plus), Convert.ToSingle(y1plus)) : new SkiaSharp.SKPoint(Convert.ToSingle(x2plus), Convert.ToSingle(y2plus));
            // The right shoulder mirrors the left one across the vertical line through the centre.
            points[3] = new SkiaSharp.SKPoint(Convert.ToSingle(-1.0 * points[2].X), Convert.ToSingle(points[2].Y));
            points[4] = new SkiaSharp.SKPoint(Convert.ToSingle(-1.0 * points[1].X), Convert.ToSingle(points[1].Y));
            points[5] = new SkiaSharp.SKPoint(Convert.ToSingle(-1.0 * points[0].X), Convert.ToSingle(points[0].Y));

            // Moves the points from circle-relative to canvas coordinates.
            for (int i = 0; i < 6; i++)
            {
                points[i] = SkiaSharp.SKPoint.Add(points[i], point);
            }

            SkiaSharp.SKPaint paint = new SkiaSharp.SKPaint()
            {
                Color = color
            };

            using (paint)
            {
                SkiaSharp.SKPath path = new SkiaSharp.SKPath();

                using (path)
                {
                    // Traces the top edge up to the left shoulder, curves into the circle, follows
                    // the small arc between the two tangent points, curves back out and closes
                    // around the rest of the bar.
                    path.MoveTo(x0, y0);
                    path.LineTo(points[0].X, points[0].Y);
                    path.QuadTo(points[1].X, points[1].Y, points[2].X, points[2].Y);
                    // With equal radii the rotation of 100 has no effect on the circle.
                    path.ArcTo(Convert.ToSingle(radius), Convert.ToSingle(radius), 100, SkiaSharp.SKPathArcSize.Small, SkiaSharp.SKPathDirection.CounterClockwise, points[3].X, points[3].Y);
                    path.QuadTo(points[4].X, points[4].Y, points[5].X, points[5].Y);
                    path.LineTo(x2, y0);
                    path.LineTo(x2, y2);
                    path.LineTo(x0, y2);
                    path.Close();

                    canvas.DrawPath(path, paint);
                }
            }
        }

        private double ToCanvasCoordinateSystem(SKGLView skView, double value)
        {
            // Converts layout units to canvas pixels, e.g. a canvas 1080 pixels wide over a view
            // 360 units wide scales 20 to 60.
            double scale = ((double)skView.CanvasSize.Width / skView.Width);

            return value * scale;
        }
    }
}
