/*
 * A toolbar with left and right item stacks and a title area in column 1 of ContentGrid. Setting
 * TitleView swaps a custom view into that area. The title label's centring is recomputed whenever
 * either item stack resizes or a Label reports its measured text size through OnTextSizeChanged.
 * That measurement is the state the two paths share, and no alignment happens until one has
 * arrived.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    [ContentProperty(nameof(TitleView))]
    public partial class NavigationPageToolbar : ContentView, ITextSizingListener
    {
        public static readonly BindableProperty TitleProperty
            = BindableProperty.Create(nameof(Title), typeof(string), typeof(NavigationPageToolbar));

        public static readonly BindableProperty TitleLabelStyleProperty
            = BindableProperty.Create(nameof(TitleLabelStyle), typeof(Style), typeof(NavigationPageToolbar));

        public static readonly BindableProperty AutoCenterTitleLabelProperty
            = BindableProperty.Create(nameof(AutoCenterTitleLabel), typeof(bool), typeof(NavigationPageToolbar), true);

        public static readonly BindableProperty TitleViewProperty
            = BindableProperty.Create(nameof(TitleView), typeof(View), typeof(NavigationPageToolbar));

        /// <summary>
        /// Last text size reported by a Label through OnTextSizeChanged. While null,
        /// AdjustTitleLabelAlignment returns without changing the label.
        /// </summary>
        private Size? _latestTitleLabelSizeMeasurement;

        public NavigationPageToolbar()
        {
            InitializeComponent();
            // The item widths decide whether the title can be centred without overlapping them, so
            // a size change of either stack re-runs the check.
            LeftItemStackLayout.SizeChanged += (s, e) => AdjustTitleLabelAlignment();
            RightItemStackLayout.SizeChanged += (s, e) => AdjustTitleLabelAlignment();
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Style TitleLabelStyle
        {
            get => (Style)GetValue(TitleLabelStyleProperty);
            set => SetValue(TitleLabelStyleProperty, value);
        }

        public bool AutoCenterTitleLabel
        {
            get => (bool)GetValue(AutoCenterTitleLabelProperty);
            set => SetValue(AutoCenterTitleLabelProperty, value);
        }

        public View TitleView
        {
            get => (View)GetValue(TitleViewProperty);
            set => SetValue(TitleViewProperty, value);
        }

        public IList<View> LeftToolbarViews => LeftItemStackLayout.Children;

        public IList<View> RightToolbarViews => RightItemStackLayout.Children;

        public void OnTextSizeChanged(Element sender, Size measuredSize)
        {
            // Only Label senders are recorded; size reports from other elements are ignored.
            if (sender is Label)
            {
                _latestTitleLabelSizeMeasurement = measuredSize;
                AdjustTitleLabelAlignment();
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == TitleViewProperty.PropertyName)
            {
                UpdateTitleView();
            }
        }

        private void UpdateTitleView()
        {
            View? titleView = TitleView;
            if (titleView is null)
            {
                return;
            }

            // With three or more children, the child at index 1 is removed before the new view is
            // inserted there, so repeated assignments replace it rather than pile up. With fewer
            // children, the view is only inserted.
            if (ContentGrid.Children.Count >= 3)
            {
                ContentGrid.Children.RemoveAt(1);
            }

            Grid.SetColumn(titleView, 1);
            ContentGrid.Children.Insert(1, titleView);
        }

        /// <summary>
        /// For example, a toolbar at X 0 with width 400 has its centre at 200. A label centred at
        /// 150 with no padding gives an offset of 50. With a visible text width of 100, the left
        /// edge is 100. If the wider item stack is 80 wide, 80 is not greater than 150, so the
        /// label shifts by 50 and centres. If that stack is 160 wide, the shift is cleared and the
        /// text is left aligned.
        /// </summary>
        private void AdjustTitleLabelAlignment()
        {
            if (_latestTitleLabelSizeMeasurement is null || !AutoCenterTitleLabel)
            {
                return;
            }

            Label titleLabel = TitleLabel;
            double toolbarCenterXCoord = Bounds.Center.X;
            double titleLabelCenterXCoord = titleLabel.Bounds.Center.X + Bounds.X + Padding.Left;
            double centeringOffset = toolbarCenterXCoord - titleLabelCenterXCoord;
            // The smaller of the laid-out width and the measured text width is used, so the edge
            // is that of the text rather than of a label wider than it.
            double titleLabelLeftEdge = titleLabelCenterXCoord - Math.Min(titleLabel.Width, _latestTitleLabelSizeMeasurement!.Value.Width) / 2;

            // Centred text is as far from either edge, so if centring would push it under the
            // wider of the left and right items, the title stays at its grid position and is left
            // aligned; otherwise it is shifted by the offset and centred.
            if (Math.Max(LeftItemStackLayout.Bounds.Width, RightItemStackLayout.Bounds.Width) > titleLabelLeftEdge + centeringOffset)
            {
                // Resetting TranslationX drops any shift left over from an earlier centring.
                titleLabel.TranslationX = 0;
                titleLabel.HorizontalTextAlignment = TextAlignment.Start;
            }
            else
            {
                titleLabel.TranslationX = centeringOffset;
                titleLabel.HorizontalTextAlignment = TextAlignment.Center;
            }
        }
    }
}
