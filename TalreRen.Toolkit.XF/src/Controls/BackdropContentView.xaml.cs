/*
 * Lays a front layer over a back layer and slides the front layer down to reveal the back one.
 * Setting BackLayerView or FrontLayerView puts the view into a container from the XAML. Changing
 * IsExpanded, RevealMode or BackLayerView works out a target offset and animates FrontLayerGrid
 * toward it. A TranslationY listener turns the animation's progress into ExpandedPercentage, using
 * _totalTranslationY as the length of the current move. The overlay tap and both commands only set
 * IsExpanded, which drives everything else.
 */
using System;
using System.Reactive;
using Xamarin.Forms;
using ReactiveUI;

namespace TalreRen.Toolkit.XF.Controls
{
    [ContentProperty(nameof(FrontLayerView))]
    public partial class BackdropContentView : ContentView
    {
        public static readonly BindableProperty ShowOverlayWhenExpandedProperty = BindableProperty.Create(nameof(ShowOverlayWhenExpanded), typeof(bool), typeof(BackdropContentView), defaultValue: true, defaultBindingMode: BindingMode.TwoWay);
        public bool ShowOverlayWhenExpanded
        {
            get { return (bool)GetValue(ShowOverlayWhenExpandedProperty); }
            set { SetValue(ShowOverlayWhenExpandedProperty, value); }
        }


        public static readonly BindableProperty OverlayStyleProperty = BindableProperty.Create(nameof(OverlayStyle), typeof(Style), typeof(BackdropContentView), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public Style OverlayStyle
        {
            get { return (Style)GetValue(OverlayStyleProperty); }
            set { SetValue(OverlayStyleProperty, value); }
        }


        /// <summary>
        /// Checked by OnOverlayTapped; when false, a tap on the overlay leaves IsExpanded
        /// unchanged.
        /// </summary>
        public static readonly BindableProperty ClickOverlayToCloseProperty = BindableProperty.Create(nameof(ClickOverlayToClose), typeof(bool), typeof(BackdropContentView), defaultValue: true, defaultBindingMode: BindingMode.TwoWay);
        public bool ClickOverlayToClose
        {
            get { return (bool)GetValue(ClickOverlayToCloseProperty); }
            set { SetValue(ClickOverlayToCloseProperty, value); }
        }


        /// <summary>
        /// Any change reruns UpdateIsExpanded through OnPropertyChanged. With two-way binding, a
        /// bound source sees changes made by the overlay tap and the commands.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(BackdropContentView), defaultValue: false, defaultBindingMode: BindingMode.TwoWay);
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }


        /// <summary>
        /// OneWayToSource with a private setter: the control reports progress from 0 to 1 to the
        /// binding source and never reads a value back from it.
        /// </summary>
        public static readonly BindableProperty ExpandedPercentageProperty = BindableProperty.Create(nameof(ExpandedPercentage), typeof(double), typeof(BackdropContentView), defaultValue: 0d, defaultBindingMode: BindingMode.OneWayToSource);
        public double ExpandedPercentage
        {
            get { return (double)GetValue(ExpandedPercentageProperty); }
            private set { SetValue(ExpandedPercentageProperty, value); }
        }

        /// <summary>
        /// Auto slides the front layer by the back layer's height plus its vertical margin.
        /// FullHeight slides it by this view's height minus FrontLayerViewPeekHeight.
        /// </summary>
        public static readonly BindableProperty RevealModeProperty = BindableProperty.Create(nameof(RevealMode), typeof(RevealMode), typeof(BackdropContentView), defaultValue: RevealMode.Auto, defaultBindingMode: BindingMode.TwoWay);
        public RevealMode RevealMode
        {
            get { return (RevealMode)GetValue(RevealModeProperty); }
            set { SetValue(RevealModeProperty, value); }
        }


        public static readonly BindableProperty BackLayerViewProperty = BindableProperty.Create(nameof(BackLayerView), typeof(View), typeof(BackdropContentView), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public View BackLayerView
        {
            get { return (View)GetValue(BackLayerViewProperty); }
            set { SetValue(BackLayerViewProperty, value); }
        }


        public static readonly BindableProperty FrontLayerViewProperty = BindableProperty.Create(nameof(FrontLayerView), typeof(View), typeof(BackdropContentView), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public View FrontLayerView
        {
            get { return (View)GetValue(FrontLayerViewProperty); }
            set { SetValue(FrontLayerViewProperty, value); }
        }

        public static readonly BindableProperty FrontLayerTopCornerRadiusProperty = BindableProperty.Create(nameof(FrontLayerTopCornerRadius), typeof(float), typeof(BackdropContentView), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public float FrontLayerTopCornerRadius
        {
            get { return (float)GetValue(FrontLayerTopCornerRadiusProperty); }
            set { SetValue(FrontLayerTopCornerRadiusProperty, value); }
        }

        public static readonly BindableProperty FrontLayerContainerBackgroundColorProperty = BindableProperty.Create(nameof(FrontLayerContainerBackgroundColor), typeof(Color), typeof(BackdropContentView), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public Color FrontLayerContainerBackgroundColor
        {
            get { return (Color)GetValue(FrontLayerContainerBackgroundColorProperty); }
            set { SetValue(FrontLayerContainerBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Read only when RevealMode is FullHeight.
        /// </summary>
        public static readonly BindableProperty FrontLayerViewPeekHeightProperty = BindableProperty.Create(nameof(FrontLayerViewPeekHeight), typeof(double), typeof(BackdropContentView), defaultValue: 0d, defaultBindingMode: BindingMode.TwoWay);
        public double FrontLayerViewPeekHeight
        {
            get { return (double)GetValue(FrontLayerViewPeekHeightProperty); }
            set { SetValue(FrontLayerViewPeekHeightProperty, value); }
        }

        /// <summary>
        /// Distance between the translation when UpdateIsExpanded last ran and its target. It is
        /// the denominator for ExpandedPercentage, and 0 means nothing moved.
        /// </summary>
        private double _totalTranslationY;

        public BackdropContentView()
        {
            InitializeComponent();

            // Runs on every animation frame that changes TranslationY. Negative offsets are
            // skipped, so ExpandedPercentage is not updated for them.
            FrontLayerGrid.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == TranslationYProperty.PropertyName)
                {
                    if (s is VisualElement element 
                        && element.TranslationY >= 0)
                    {
                        // Example: expanding from 0 to 200 with TranslationY at 50 gives 0.25.
                        // Collapsing from 200 to 0 gives a total of 200, so 150 gives 0.75 and the
                        // value falls toward 0. Math.Min caps overshoot at 1.
                        this.ExpandedPercentage = this._totalTranslationY == 0d ? 0d : Math.Min(1,element.TranslationY / _totalTranslationY);
                    }
                }
            };
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Content is swapped before UpdateIsExpanded below, so Auto mode measures the newly
            // set back layer.
            if (propertyName == BackLayerViewProperty.PropertyName)
            {
                this.UpdateBackLayerView();
            }
            else if (propertyName == FrontLayerViewProperty.PropertyName)
            {
                this.UpdateFrontLayerView();
            }

            
            // BackLayerView is included because Auto depends on its height. It also lets an
            // IsExpanded set before the back layer existed take effect once the layer arrives.
            if (propertyName == IsExpandedProperty.PropertyName 
                || propertyName == RevealModeProperty.PropertyName 
                || propertyName == BackLayerViewProperty.PropertyName)
            {
                this.UpdateIsExpanded();
            }
        }

        void OnOverlayTapped(object sender, EventArgs eventArgs)
        {
            // ExpandedPercentage > 0 makes taps do nothing while the front layer is fully down in
            // its collapsed position.
            if(this.ClickOverlayToClose && this.ExpandedPercentage > 0)
            {
                IsExpanded = false;
            }
        }

        void UpdateIsExpanded()
        {
            // Returns before the template parts or back layer exist; a later BackLayerView change
            // runs this again.
            if (FrontLayerGrid == null || BackLayerView == null)
            {
                return;
            }

            var translationView = FrontLayerGrid;

            // Stays 0, the collapsed position, when not expanded or when RevealMode matches
            // neither case.
            var translationY = 0d;
            if (IsExpanded)
            {
                if (this.RevealMode == RevealMode.Auto)
                {
                    // Height is negative before the first layout, so the back layer is measured
                    // against this view's size. Example: height 180 with margins 10 top and 10
                    // bottom gives 200.
                    var backLayerHeight = BackLayerView.Height < 0
                                        ? BackLayerView.Measure(this.Width, this.Height, MeasureFlags.None).Request.Height
                                        : BackLayerView.Height;

                    translationY = backLayerHeight + BackLayerView.Margin.VerticalThickness;
                }
                else if (this.RevealMode == RevealMode.FullHeight)
                {
                    var localHeight = this.Height < 0
                                        ? this.Measure(this.Width, -1, MeasureFlags.None).Request.Height
                                        : this.Height;

                    // Example: height 600 with peek height 56 gives 544, which leaves 56 units of
                    // the front layer showing.
                    translationY = localHeight - this.FrontLayerViewPeekHeight;
                }
            }

            // Set before the animation starts so the listener divides by the new distance from the
            // first frame. Example: going from 544 back to 0 stores 544.
            this._totalTranslationY = Math.Abs(translationView.TranslationY - translationY);
            // The returned task is not awaited, so this method returns while the animation runs.
            // Progress reaches ExpandedPercentage only through the listener.
            translationView.TranslateTo(translationView.Bounds.X, translationY);
        }

        void UpdateBackLayerView()
        {
            if (BackLayerContainer == null)
            {
                return;
            }
            // A null BackLayerView empties the container.
            this.BackLayerContainer.Content = this.BackLayerView;
        }


        void UpdateFrontLayerView()
        {
            if (this.FronLayerContainer == null)
            {
                return;
            }

            // Same pattern as UpdateBackLayerView, for the front layer container.
            this.FronLayerContainer.Content = this.FrontLayerView;
        }

        /// <summary>
        /// Each read builds a new command. It can execute while not expanded and the percentage is
        /// below 1, and it can be used again once a collapse has begun.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ShowBackLayerCommand
        {
            get
            {
                return ReactiveCommand.Create(() =>
                {
                    IsExpanded = true;
                }, this.WhenAnyValue(x => x.ExpandedPercentage, x => x.IsExpanded, (p, e) => !e && p < 1));
            }
        }

        /// <summary>
        /// Can execute while IsExpanded is true, or while the percentage is still at 1 after
        /// IsExpanded turns false.
        /// </summary>
        public ReactiveCommand<Unit, Unit> DismissBackLayerCommand
        {
            get
            {
                return ReactiveCommand.Create(() =>
                {
                    IsExpanded = false;
                }, this.WhenAnyValue(x => x.ExpandedPercentage, x => x.IsExpanded, (p, e) => e || p >= 1));
            }
        }
    }

    /// <summary>
    /// Picks how far UpdateIsExpanded slides the front layer when expanded.
    /// </summary>
    public enum RevealMode
    {
        Auto = 0,
        FullHeight = 1
    }
}
