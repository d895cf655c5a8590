/*
 * Places a floating label and a small handle marker along a gradient progress bar so that both
 * follow the bar's filled edge. Bindable properties drive two placement methods. Horizontal
 * placement runs at construction, on every size allocation, and when Percentage or
 * LabelHandleOffset changes. It reads the rendered widths of GradientProgressBar, HandleView and
 * LabelContainerView, and it stops early while any width is negative. Vertical placement runs at
 * construction and when the handle height or offset changes, and it sets a RelativeLayout Y
 * constraint tied to the bar's height.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorizontalProgressBarWithLabel : RelativeLayout
    {
        public static BindableProperty HorizontalGradientProgressBarStyleProperty = BindableProperty.Create("HorizontalGradientProgressBarStyle",
            typeof(Style), typeof(HorizontalProgressBarWithLabel));

        /// <summary>
        /// OnPropertyChanged compares against this field's PropertyName, so the registered string
        /// is what gets matched, not the name of the wrapper property.
        /// </summary>
        public static BindableProperty LabelHandleHeightProperty = BindableProperty.Create("LabelHandleHeightProperty", typeof(double),
            typeof(HorizontalProgressBarWithLabel), 10d);

        public static BindableProperty LabelHandleOffsetProperty = BindableProperty.Create("LabelHandleOffset", typeof(Thickness),
            typeof(HorizontalProgressBarWithLabel));

        public static BindableProperty LabelHandleWidthProperty = BindableProperty.Create("LabelHandleWidth", typeof(double),
            typeof(HorizontalProgressBarWithLabel), 10d);

        public static BindableProperty LabelHandleColorProperty = BindableProperty.Create("LabelHandleColor", typeof(Color),
            typeof(HorizontalProgressBarWithLabel), Color.Black);

        public static BindableProperty LabelMaterialFrameStyleProperty = BindableProperty.Create("LabeMaterialFrameStyle",
            typeof(Style), typeof(HorizontalProgressBarWithLabel));

        public static BindableProperty LabelViewProperty = BindableProperty.Create("LabelView", typeof(View), typeof(HorizontalProgressBarWithLabel));

        /// <summary>
        /// The default value and binding mode are taken from
        /// BaseGradientProgressBar.PercentageProperty, so this wrapper behaves like the inner bar
        /// when left unset.
        /// </summary>
        public static BindableProperty PercentageProperty = BindableProperty.Create("Percentage", typeof(float), typeof(HorizontalProgressBarWithLabel),
            BaseGradientProgressBar.PercentageProperty.DefaultValue, BaseGradientProgressBar.PercentageProperty.DefaultBindingMode);

        public HorizontalProgressBarWithLabel()
        {
            InitializeComponent();
            // Xamarin.Forms views report a width of -1 before layout, so this call usually returns
            // early; OnSizeAllocated repeats it once real sizes exist.
            UpdateLabelHorizontalPosition();
            UpdateLabelVerticalPosition();
        }

        public Style HorizontalGradientProgressBarStyle
        {
            get => (Style)GetValue(HorizontalGradientProgressBarStyleProperty);
            set => SetValue(HorizontalGradientProgressBarStyleProperty, value);
        }

        public float Percentage
        {
            get => (float)GetValue(PercentageProperty);
            set => SetValue(PercentageProperty, value);
        }

        public double LabelHandleHeight
        {
            get => (double)GetValue(LabelHandleHeightProperty);
            set => SetValue(LabelHandleHeightProperty, value);
        }

        public double LabelHandleWidth
        {
            get => (double)GetValue(LabelHandleWidthProperty);
            set => SetValue(LabelHandleWidthProperty, value);
        }

        public Thickness LabelHandleOffset
        {
            get => (Thickness)GetValue(LabelHandleOffsetProperty);
            set => SetValue(LabelHandleOffsetProperty, value);
        }

        public Color LabelHandleColor
        {
            get => (Color)GetValue(LabelHandleColorProperty);
            set => SetValue(LabelHandleColorProperty, value);
        }

        public Style LabeMaterialFrameStyle
        {
            get => (Style)GetValue(LabelMaterialFrameStyleProperty);
            set => SetValue(LabelMaterialFrameStyleProperty, value);
        }

        public View LabelView
        {
            get => (View)GetValue(LabelViewProperty);
            set => SetValue(LabelViewProperty, value);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Only horizontal placement is redone here because the vertical position is a layout
            // constraint that the RelativeLayout re-evaluates itself.
            UpdateLabelHorizontalPosition();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Each branch returns because a property name can match only one case. Changes to
            // handle width or colour trigger no repositioning.
            if (propertyName == PercentageProperty.PropertyName)
            {
                UpdateLabelHorizontalPosition();
                return;
            }

            if (propertyName == LabelHandleHeightProperty.PropertyName)
            {
                UpdateLabelVerticalPosition();
                return;
            }

            if (propertyName == LabelHandleOffsetProperty.PropertyName)
            {
                UpdateLabelHorizontalPosition();
                UpdateLabelVerticalPosition();
            }
        }

        private void UpdateLabelHorizontalPosition()
        {
            var percentage = Percentage;

            // A value of -1 covers both a missing bar and a bar that has not been measured yet.
            var progressBarTotalWidth = GradientProgressBar?.Width ?? -1;
            if (progressBarTotalWidth < 0) return;

            // Percentage is treated as a fraction of the width. For example, a 200-wide bar at
            // 0.25 gives a fill edge at 50.
            var progressBarPercentageWidth = progressBarTotalWidth * percentage;

            var handleWith = HandleView.Width;
            var handleWithHalft = handleWith / 2;

            if (handleWith < 0) return;

            // Centers the handle on the fill edge. With a handle width of 10 and an edge at 50,
            // TranslationX is 45.
            HandleView.TranslationX = progressBarPercentageWidth - handleWithHalft;

            var labelWidth = LabelContainerView.Width;
            var labelWidthHalft = labelWidth / 2;

            if (labelWidth < 0) return;

            var horizontalOffset = LabelHandleOffset.Left;
            var horizontalOffsetRight = LabelHandleOffset.Right;

            // With a bar width of 200, a label width of 80 and zero offsets: an edge at 3 gives
            // -2, and an edge at 30 pins the label at 0. An edge at 190 gives 200-80+5 = 125, and
            // an edge at 50 centers the label at 10.
            if (progressBarPercentageWidth < handleWithHalft)
                LabelContainerView.TranslationX = progressBarPercentageWidth - handleWithHalft + horizontalOffset;
            else if (progressBarPercentageWidth < labelWidthHalft + horizontalOffset)
                LabelContainerView.TranslationX = horizontalOffset;
            else if (progressBarTotalWidth - progressBarPercentageWidth + horizontalOffsetRight < labelWidthHalft)
                LabelContainerView.TranslationX = progressBarTotalWidth - labelWidth + handleWithHalft + horizontalOffsetRight;
            else
                LabelContainerView.TranslationX = progressBarPercentageWidth - labelWidthHalft;
        }

        /// <summary>
        /// The handle height and offset are captured when this method runs, so the constraint must
        /// be rebuilt whenever either property changes.
        /// </summary>
        private void UpdateLabelVerticalPosition()
        {
            var labelHandleHeight = LabelHandleHeight;
            // VerticalThickness is Top plus Bottom, so both vertical offset sides add to the gap.
            var labelHandleVerticalOffset = LabelHandleOffset.VerticalThickness;

            // The label's Y is the bar height plus the handle height plus the vertical offset. For
            // example, 20 + 10 + 4 gives 34.
            RelativeLayout.SetYConstraint(LabelContainerView, Constraint.RelativeToView(GradientProgressBar, (layout, view) =>
            {
                return view.Height + labelHandleHeight + labelHandleVerticalOffset;
            }));
        }
    }
}
