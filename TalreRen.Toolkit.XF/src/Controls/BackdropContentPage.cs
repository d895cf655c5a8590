/*
 * Declares a Xamarin.Forms page for a backdrop layout, a back layer view with a front layer view
 * over it. Each setting is a bindable property read and written through GetValue and SetValue, so
 * XAML bindings and styles can drive it. The hardware back button runs a bindable command instead
 * of the usual navigation. The show and dismiss commands are read through from the
 * BackdropContentView member, so callers bind to the page rather than to that view.
 */
using System.Windows.Input;
using System.Reactive;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ReactiveUI;


namespace TalreRen.Toolkit.XF.Controls
{
	[ContentProperty ("FrontLayerView")]
    public partial class BackdropContentPage : ContentPage
	{
		/// <summary>
		/// The ContentProperty attribute makes any content placed directly inside this page's XAML
		/// element go to FrontLayerView, not to the page's own Content.
		/// </summary>
		public BackdropContentPage ()
		{
            // InitializeComponent must run before any use of BackdropContentView, because the two
            // command properties at the end of the class read from it.
            InitializeComponent ();
        }

        #region Bindable Properties

        /// <summary>
        /// Defaults to true, from ShowOverlayWhenExpandedProperty.
        /// </summary>
        public bool ShowOverlayWhenExpanded
        {
	        get => (bool)GetValue (ShowOverlayWhenExpandedProperty);
	        set => SetValue (ShowOverlayWhenExpandedProperty, value);
        }

        public Style OverlayStyle
        {
	        get => (Style)GetValue (OverlayStyleProperty);
	        set => SetValue (OverlayStyleProperty, value);
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool ClickOverlayToClose
        {
	        get => (bool)GetValue (ClickOverlayToCloseProperty);
	        set => SetValue (ClickOverlayToCloseProperty, value);
        }

        /// <summary>
        /// Defaults to false. Its binding mode is TwoWay, so a binding on it also gets values back
        /// from the page.
        /// </summary>
        public bool IsExpanded
        {
	        get => (bool)GetValue (IsExpandedProperty);
	        set => SetValue (IsExpandedProperty, value);
        }

        public double ExpandedPercentage
        {
	            get => (double)GetValue (ExpandedPercentageProperty);
	            set => SetValue (ExpandedPercentageProperty, value);
        }

        /// <summary>
        /// Defaults to RevealMode.Auto.
        /// </summary>
        public RevealMode RevealMode
        {
	            get => (RevealMode)GetValue (RevealModeProperty);
	            set => SetValue (RevealModeProperty, value);
        }

        public View BackLayerView
        {
	            get => (View)GetValue (BackLayerViewProperty);
	            set => SetValue (BackLayerViewProperty, value);
        }

        public View FrontLayerView
        {
	            get => (View)GetValue (FrontLayerViewProperty);
	            set => SetValue (FrontLayerViewProperty, value);
        }

        public float FrontLayerTopCornerRadius
        {
	            get => (float)GetValue (FrontLayerTopCornerRadiusProperty);
	            set => SetValue (FrontLayerTopCornerRadiusProperty, value);
        }

        public Color FrontLayerContainerBackgroundColor
        {
	            get => (Color)GetValue (FrontLayerContainerBackgroundColorProperty);
	            set => SetValue (FrontLayerContainerBackgroundColorProperty, value);
        }

        /// <summary>
        /// Defaults to 0.0.
        /// </summary>
        public double FrontLayerViewPeekHeight
        {
	            get => (double)GetValue (FrontLayerViewPeekHeightProperty);
	            set => SetValue (FrontLayerViewPeekHeightProperty, value);
        }

        public ICommand BackButtonCommand
        {
	            get => (ICommand)GetValue (BackButtonCommandProperty);
	            set => SetValue (BackButtonCommandProperty, value);
        }

        /// <summary>
        /// Every property in this region is created with BindingMode.TwoWay as its default mode, so
        /// a binding written without a Mode both pushes values in and gets changes back.
        /// </summary>
        public static readonly BindableProperty ShowOverlayWhenExpandedProperty =
	        BindableProperty.Create(nameof (ShowOverlayWhenExpanded), typeof (bool), typeof (BackdropContentPage), true, BindingMode.TwoWay);

        public static readonly BindableProperty OverlayStyleProperty =
	        BindableProperty.Create(nameof (OverlayStyle), typeof(Style), typeof (BackdropContentPage), null, BindingMode.TwoWay);
        
        public static readonly BindableProperty ClickOverlayToCloseProperty =
	        BindableProperty.Create(nameof (ClickOverlayToClose), typeof(bool), typeof (BackdropContentPage), true, BindingMode.TwoWay);

        /// <summary>
        /// Registered with the owner type BackdropContentPage and the name from nameof, so the
        /// property name and the CLR property name are always the same.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty =
	        BindableProperty.Create(nameof (IsExpanded), typeof(bool), typeof (BackdropContentPage), false, BindingMode.TwoWay);

        public static readonly BindableProperty ExpandedPercentageProperty =
	        BindableProperty.Create(nameof (ExpandedPercentage), typeof(double), typeof (BackdropContentPage), null, BindingMode.TwoWay);

        public static readonly BindableProperty RevealModeProperty =
	        BindableProperty.Create(nameof (RevealMode), typeof (RevealMode), typeof (BackdropContentPage), RevealMode.Auto, BindingMode.TwoWay);

        public static readonly BindableProperty BackLayerViewProperty =
	        BindableProperty.Create(nameof (BackLayerView), typeof (View), typeof (BackdropContentPage), null, BindingMode.TwoWay);

        public static readonly BindableProperty FrontLayerViewProperty =
	        BindableProperty.Create(nameof (FrontLayerView), typeof (View), typeof (BackdropContentPage), null, BindingMode.TwoWay);

        public static readonly BindableProperty FrontLayerTopCornerRadiusProperty =
	        BindableProperty.Create(nameof (FrontLayerTopCornerRadius), typeof (float), typeof (BackdropContentPage), null, BindingMode.TwoWay);

        public static readonly BindableProperty FrontLayerContainerBackgroundColorProperty =
	        BindableProperty.Create(nameof (FrontLayerContainerBackgroundColor), typeof (Color), typeof (BackdropContentPage), null, BindingMode.TwoWay);

        public static readonly BindableProperty FrontLayerViewPeekHeightProperty =
	        BindableProperty.Create(nameof (FrontLayerViewPeekHeight), typeof (double), typeof (BackdropContentPage), 0.0, BindingMode.TwoWay);

        public static readonly BindableProperty BackButtonCommandProperty =
	        BindableProperty.Create(nameof (BackButtonCommand), typeof (ICommand), typeof (BackdropContentPage), null, BindingMode.TwoWay);

        #endregion

        /// <summary>
        /// Handles the hardware back button.
        /// </summary>
        protected override bool OnBackButtonPressed ()
        {
	        // Runs the command only when one is set and CanExecute(null) returns true. If
	        // BackButtonCommand is null, a press does nothing.
	        if (BackButtonCommand != null && BackButtonCommand.CanExecute (null))
	        {
		        BackButtonCommand.Execute (null);
	        }
	        // Returning true tells Xamarin.Forms the press was handled, so the page is never
	        // popped by default. Leaving the page is up to BackButtonCommand alone.
	        return true;
        }
        

        #region Reactive Commands

        /// <summary>
        /// Read-only pass-throughs. Each get returns the command held by BackdropContentView at
        /// that moment, so a binding sees whatever instance that view exposes. Running
        /// ShowBackLayerCommand or DismissBackLayerCommand here is the same as running it on the
        /// view.
        /// </summary>
        public ReactiveCommand<Unit,Unit> ShowBackLayerCommand => BackdropContentView.ShowBackLayerCommand;
        public ReactiveCommand<Unit,Unit> DismissBackLayerCommand => BackdropContentView.DismissBackLayerCommand;
        #endregion
    }
}
