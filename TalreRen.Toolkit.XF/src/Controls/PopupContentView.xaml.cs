/*
 * Builds a popup layout from a XAML-defined ContentStackLayout whose children are a header stack,
 * an optional body presenter and a footer stack. Whenever Body or WrapBodyIntoScrollView changes,
 * OnPropertyChanged calls UpdatePopupBody, which swaps the view at index 1 and may wrap the body
 * in a ScrollView. The constructor binds the header and footer stacks' heights back into
 * HeaderHeight and FooterHeight so that consumers can read the measured sizes.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;

namespace TalreRen.Toolkit.XF.Controls
{
	[ContentProperty(nameof(Body))]
	public partial class PopupContentView : ContentView
	{
		public static readonly BindableProperty TitleProperty = BindableProperty.Create(
			nameof(Title), typeof(string), typeof(PopupContentView), default(string));

		public static readonly BindableProperty CloseCommandProperty = BindableProperty.Create(nameof(CloseCommand),
			typeof(ICommand), typeof(PopupContentView), default(ICommand));

		public static readonly BindableProperty CloseImageSourceProperty = BindableProperty.Create(
			nameof(CloseImageSource), typeof(ImageSource), typeof(PopupContentView), default(ImageSource));

		public static readonly BindableProperty PopupContentViewSpacingProperty = BindableProperty.Create(
			nameof(PopupContentViewSpacing), typeof(double), typeof(PopupContentView), null);

		public static readonly BindableProperty BodyProperty = BindableProperty.Create(
			nameof(Body), typeof(View), typeof(PopupContentView), default(View));

		public static readonly BindableProperty WrapBodyIntoScrollViewProperty = BindableProperty.Create(
			nameof(WrapBodyIntoScrollView), typeof(bool), typeof(PopupContentView), true);

		/// <summary>
		/// OneWayToSource makes values flow from this property to its binding source, so a caller
		/// binding to HeaderHeight receives the header's height rather than setting it.
		/// </summary>
		public static readonly BindableProperty HeaderHeightProperty = BindableProperty.Create(nameof(HeaderHeight),
			typeof(double), typeof(PopupContentView), null, BindingMode.OneWayToSource);

		public static readonly BindableProperty FooterHeightProperty = BindableProperty.Create(nameof(FooterHeight),
			typeof(double), typeof(PopupContentView), null, BindingMode.OneWayToSource);

		public static readonly BindableProperty PopupTitleLabelStyleProperty = BindableProperty.Create(
			nameof(PopupTitleLabelStyle), typeof(Style), typeof(PopupContentView), default(Style));

		public static readonly BindableProperty CloseButtonImageButtonStyleProperty = BindableProperty.Create(
			nameof(CloseButtonImageButtonStyle), typeof(Style), typeof(PopupContentView), default(Style));

		public static readonly BindableProperty FooterButtonStackLayoutStyleProperty = BindableProperty.Create(
			nameof(FooterButtonStackLayoutStyle), typeof(Style), typeof(PopupContentView), default(Style));

		/// <summary>
		/// Set once UpdatePopupBody has wrapped a body in a ScrollView; the shown code never clears
		/// it. It gates the unwrap branch when wrapping is later turned off.
		/// </summary>
		bool _hasBeenWrappedIntoScrollView;

		public PopupContentView()
		{
			InitializeComponent();

			// The header stack's actual Height is written into HeaderHeight whenever layout
			// changes it. The footer binding below does the same for FooterHeight.
			HeaderStackLayout.SetBinding(HeightProperty,
				new Binding(HeaderHeightProperty.PropertyName, BindingMode.OneWayToSource, source: this));

			FooterStackLayout.SetBinding(HeightProperty,
				new Binding(FooterHeightProperty.PropertyName, BindingMode.OneWayToSource, source: this));
		}

		public string Title
		{
			get => (string) GetValue(TitleProperty);
			set => SetValue(TitleProperty, value);
		}

		public ICommand CloseCommand
		{
			get => (ICommand) GetValue(CloseCommandProperty);
			set => SetValue(CloseCommandProperty, value);
		}

		public ImageSource CloseImageSource
		{
			get => (ImageSource) GetValue(CloseImageSourceProperty);
			set => SetValue(CloseImageSourceProperty, value);
		}

		public double PopupContentViewSpacing
		{
			get => (double) GetValue(PopupContentViewSpacingProperty);
			set => SetValue(PopupContentViewSpacingProperty, value);
		}

		public View Body
		{
			get => (View) GetValue(BodyProperty);
			set => SetValue(BodyProperty, value);
		}

		public bool WrapBodyIntoScrollView
		{
			get => (bool) GetValue(WrapBodyIntoScrollViewProperty);
			set => SetValue(WrapBodyIntoScrollViewProperty, value);
		}

		public double HeaderHeight
		{
			get => (double) GetValue(HeaderHeightProperty);
			set => SetValue(HeaderHeightProperty, value);
		}

		public double FooterHeight
		{
			get => (double) GetValue(FooterHeightProperty);
			set => SetValue(FooterHeightProperty, value);
		}

		public Style PopupTitleLabelStyle
		{
			get => (Style) GetValue(PopupTitleLabelStyleProperty);
			set => SetValue(PopupTitleLabelStyleProperty, value);
		}

		public Style CloseButtonImageButtonStyle
		{
			get => (Style) GetValue(CloseButtonImageButtonStyleProperty);
			set => SetValue(CloseButtonImageButtonStyleProperty, value);
		}

		public Style FooterButtonStackLayoutStyle
		{
			get => (Style) GetValue(FooterButtonStackLayoutStyleProperty);
			set => SetValue(FooterButtonStackLayoutStyleProperty, value);
		}

		/// <summary>
		/// This is the footer layout's live Children list, so adding a view here puts it straight
		/// into the footer with no copy.
		/// </summary>
		public IList<View> FooterItems => FooterStackLayout.Children;

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// Only changes to Body or WrapBodyIntoScrollView rebuild the presenter. Other
			// properties go only to the base handler.
			base.OnPropertyChanged(propertyName);

			if (propertyName == BodyProperty.PropertyName || propertyName == WrapBodyIntoScrollViewProperty.PropertyName)
			{
				UpdatePopupBody();
			}
		}

		void UpdatePopupBody()
		{
			//Get rid of current body presenter if exists.
			if (ContentStackLayout.Children.Count >= 3)
			{
				ContentStackLayout.Children.RemoveAt(1);
			}

			View viewToAdd = Body;

			// A null Body leaves the popup with only header and footer, because the old presenter
			// is already gone.
			if (viewToAdd == null)
			{
				return;
			}

			// The new ScrollView copies the body's minimum sizes and width request so that it
			// sizes like the body. A Body that is already a ScrollView is inserted without
			// wrapping.
			if (WrapBodyIntoScrollView && !(viewToAdd is ScrollView))
			{
				viewToAdd = new ScrollView
				{
					Content = viewToAdd,
					MinimumWidthRequest = viewToAdd.MinimumWidthRequest,
					MinimumHeightRequest = viewToAdd.MinimumHeightRequest,
					WidthRequest = viewToAdd.WidthRequest
				};

				_hasBeenWrappedIntoScrollView = true;
			}
			else if (!WrapBodyIntoScrollView && _hasBeenWrappedIntoScrollView)
			{
				// When wrapping is off and a wrap happened earlier, a Body that is itself a
				// ScrollView is replaced by its Content.
				if (viewToAdd is ScrollView scrollView)
				{
					viewToAdd = scrollView.Content;
				}
			}

			// Index 1 places the presenter between the header at 0 and the footer, which moves to
			// 2.
			ContentStackLayout.Children.Insert(1, viewToAdd);
		}
	}
}
