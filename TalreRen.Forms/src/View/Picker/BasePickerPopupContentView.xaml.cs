/*
 * Popup content view for pickers: it places a caller-supplied picker view inside its XAML-defined
 * content area and exposes bindable filter text, a filtering flag, and clear and set commands for
 * its XAML to bind to.
 */
using System.Windows.Input;

using TalreRen.Toolkit.XF.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Picker
{
	public partial class BasePickerPopupContentView : PopupContentView
	{
		/// <summary>
		/// Declared with new, so bindings resolved against this type use this property rather than
		/// the inherited one of the same name; two-way by default, so edits typed into the filter
		/// flow back to the bound source.
		/// </summary>
		public new static BindableProperty FilterTextProperty = BindableProperty.Create( nameof( FilterText ), typeof( string ), typeof( BasePickerPopupContentView ), defaultBindingMode: BindingMode.TwoWay );

		/// <summary>
		/// Also hides an inherited member; since it is a bool, it defaults to false until set.
		/// </summary>
		public new static BindableProperty SupportsFilteringProperty = BindableProperty.Create( nameof( SupportsFiltering ), typeof( bool ), typeof( BasePickerPopupContentView ) );

		/// <summary>
		/// Both commands are only stored here; whatever binds to them decides when they run.
		/// </summary>
		public static BindableProperty ClearCommandProperty = BindableProperty.Create( nameof( ClearCommand ), typeof( ICommand ), typeof( BasePickerPopupContentView ) );

		public static BindableProperty SetCommandProperty = BindableProperty.Create( nameof( SetCommand ), typeof( ICommand ), typeof( BasePickerPopupContentView ) );

		public BasePickerPopupContentView()
		{
			// Must run first, because it builds the XAML children, including PickerContentView,
			// which PickerInnerView reads and writes.
			InitializeComponent();
		}

		/// <summary>
		/// Forwards to PickerContentView.Content, so setting this replaces the hosted picker and
		/// getting it returns the view currently shown.
		/// </summary>
		public Xamarin.Forms.View PickerInnerView
		{
			get => PickerContentView.Content;
			set => PickerContentView.Content = value;
		}

		public new string FilterText
		{
			get => (string)GetValue( FilterTextProperty );
			set => SetValue( FilterTextProperty, value );
		}

		public new bool SupportsFiltering
		{
			get => (bool)GetValue( SupportsFilteringProperty );
			set => SetValue( SupportsFilteringProperty, value );
		}

		public ICommand ClearCommand
		{
			get => (ICommand)GetValue( ClearCommandProperty );
			set => SetValue( ClearCommandProperty, value );
		}

		public ICommand SetCommand
		{
			get => (ICommand)GetValue( SetCommandProperty );
			set => SetValue( SetCommandProperty, value );
		}
	}
}
