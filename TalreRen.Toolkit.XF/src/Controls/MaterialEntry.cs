/*
 * Extends the Xamarin.Forms Entry with bindable styling values for stroke, assistive text, icons,
 * placeholder and floating label, and exposes the inherited Entry colors and text through
 * IMaterialTextInputControl. Each value is registered as a static BindableProperty and read or
 * written with GetValue and SetValue, so XAML, styles and data bindings can set it like any
 * built-in Entry property. The class holds these values and runs no logic on them; other code
 * reads them through the CLR wrappers or the BindableProperty fields.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
	public class MaterialEntry : Entry, IMaterialTextInputControl
	{
		/// <summary>
		/// A parameterless constructor lets XAML create the control; all added state lives in the
		/// bindable properties, not in fields.
		/// </summary>
		public MaterialEntry() { }


		/// <summary>
		/// The propertyName string must match the CLR wrapper name so that XAML and bindings
		/// resolve it; OneWay mode means a binding pushes source values into the control, but
		/// changes made on the control are not written back to the source.
		/// </summary>
		public static readonly BindableProperty EntryTypeProperty =
			BindableProperty.Create(
				propertyName: "EntryType",
				returnType: typeof(EntryType),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// The getter casts whatever GetValue returns, so the stored value must be an EntryType;
		/// bindings and styles call SetValue on the BindableProperty directly, so any logic added
		/// to this setter would be skipped for them.
		/// </summary>
		public EntryType EntryType
		{
			get => (EntryType)GetValue(EntryTypeProperty);
			set => SetValue(EntryTypeProperty, value);
		}

		/// <summary>
		/// Stroke styling is split into a default set, a focused set and a disabled color, each a
		/// separate property so every state keeps its own value.
		/// </summary>
		public static readonly BindableProperty StrokeColorProperty =
			BindableProperty.Create(
				propertyName: "StrokeColor",
				returnType: typeof(Color),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public Color StrokeColor
		{
			get => (Color)GetValue(StrokeColorProperty);
			set => SetValue(StrokeColorProperty, value);
		}

		public static readonly BindableProperty StrokeWidthProperty =
			BindableProperty.Create(
				propertyName: "StrokeWidth",
				returnType: typeof(int),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// Held as an int, so stroke widths cannot carry a fractional part.
		/// </summary>
		public int StrokeWidth
		{
			get => (int)GetValue(StrokeWidthProperty);
			set => SetValue(StrokeWidthProperty, value);
		}

		/// <summary>
		/// The CLR wrappers for this and the next property appear further down, after
		/// DisabledStrokeColor; the order does not matter, because no static field here refers to
		/// another.
		/// </summary>
		public static readonly BindableProperty FocusedStrokeColorProperty =
			BindableProperty.Create(
				propertyName: "FocusedStrokeColor",
				returnType: typeof(Color),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public static readonly BindableProperty FocusedStrokeWidthProperty =
			BindableProperty.Create(
				propertyName: "FocusedStrokeWidth",
				returnType: typeof(int),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public static readonly BindableProperty DisabledStrokeColorProperty =
			BindableProperty.Create(
				propertyName: "DisabledStrokeColor",
				returnType: typeof(Color),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public Color DisabledStrokeColor
		{
			get => (Color)GetValue(DisabledStrokeColorProperty);
			set => SetValue(DisabledStrokeColorProperty, value);
		}

		public Color FocusedStrokeColor
		{
			get => (Color)GetValue(FocusedStrokeColorProperty);
			set => SetValue(FocusedStrokeColorProperty, value);
		}

		public int FocusedStrokeWidth
		{
			get => (int)GetValue(FocusedStrokeWidthProperty);
			set => SetValue(FocusedStrokeWidthProperty, value);
		}

		/// <summary>
		/// default(string) is null, so there is no assistive text until one is set.
		/// </summary>
		public static readonly BindableProperty AssistiveTextProperty =
			BindableProperty.Create(
				propertyName: "AssistiveText",
				returnType: typeof(string),
				declaringType: typeof(MaterialEntry),
				defaultValue: default(string),
				defaultBindingMode: BindingMode.OneWay);

		public string AssistiveText
		{
			get => (string)GetValue(AssistiveTextProperty);
			set => SetValue(AssistiveTextProperty, value);
		}

		public static readonly BindableProperty AssistiveTextColorProperty =
			BindableProperty.Create(
				propertyName: "AssistiveTextColor",
				returnType: typeof(Color),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public Color AssistiveTextColor
		{
			get => (Color)GetValue(AssistiveTextColorProperty);
			set => SetValue(AssistiveTextColorProperty, value);
		}

		public static readonly BindableProperty AssistiveTextSizeProperty =
			BindableProperty.Create(
				propertyName: "AssistiveTextSize",
				returnType: typeof(double),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// The size is a double, the same type Xamarin.Forms uses for FontSize.
		/// </summary>
		public double AssistiveTextSize
		{
			get => (double)GetValue(AssistiveTextSizeProperty);
			set => SetValue(AssistiveTextSizeProperty, value);
		}

		/// <summary>
		/// The clear button and the two icons each have their own ViewMode property, so each of the
		/// three can follow its own visibility rule.
		/// </summary>
		public static readonly BindableProperty ClearButtonViewModeProperty =
			BindableProperty.Create(
				propertyName: "ClearButtonViewMode",
				returnType: typeof(ViewMode),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public ViewMode ClearButtonViewMode
		{
			get => (ViewMode)GetValue(ClearButtonViewModeProperty);
			set => SetValue(ClearButtonViewModeProperty, value);
		}

		/// <summary>
		/// Typed as ImageSource, so XAML can give a plain file name or URI and the ImageSource type
		/// converter builds the source; the default is null, meaning no icon.
		/// </summary>
		public static readonly BindableProperty LeadingIconProperty =
			BindableProperty.Create(
				propertyName: "LeadingIcon",
				returnType: typeof(ImageSource),
				declaringType: typeof(MaterialEntry),
				defaultValue: default(ImageSource),
				defaultBindingMode: BindingMode.OneWay);

		public ImageSource LeadingIcon
		{
			get => (ImageSource)GetValue(LeadingIconProperty);
			set => SetValue(LeadingIconProperty, value);
		}

		public static readonly BindableProperty LeadingIconViewModeProperty =
			BindableProperty.Create(
				propertyName: "LeadingIconViewMode",
				returnType: typeof(ViewMode),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public ViewMode LeadingIconViewMode
		{
			get => (ViewMode)GetValue(LeadingIconViewModeProperty);
			set => SetValue(LeadingIconViewModeProperty, value);
		}

		public static readonly BindableProperty TrailingIconProperty =
			BindableProperty.Create(
				propertyName: "TrailingIcon",
				returnType: typeof(ImageSource),
				declaringType: typeof(MaterialEntry),
				defaultValue: default(ImageSource),
				defaultBindingMode: BindingMode.OneWay);

		public ImageSource TrailingIcon
		{
			get => (ImageSource)GetValue(TrailingIconProperty);
			set => SetValue(TrailingIconProperty, value);
		}

		public static readonly BindableProperty TrailingIconViewModeProperty =
			BindableProperty.Create(
				propertyName: "TrailingIconViewMode",
				returnType: typeof(ViewMode),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public ViewMode TrailingIconViewMode
		{
			get => (ViewMode)GetValue(TrailingIconViewModeProperty);
			set => SetValue(TrailingIconViewModeProperty, value);
		}

		/// <summary>
		/// The placeholder and the floating label each get their own font family and size, separate
		/// from the Entry's own FontFamily and FontSize.
		/// </summary>
		public static readonly BindableProperty PlaceholderFontFamilyProperty =
			BindableProperty.Create(
				propertyName: "PlaceholderFontFamily",
				returnType: typeof(string),
				declaringType: typeof(MaterialEntry),
				defaultValue: default(string),
				defaultBindingMode: BindingMode.OneWay);

		public string PlaceholderFontFamily
		{
			get => (string)GetValue(PlaceholderFontFamilyProperty);
			set => SetValue(PlaceholderFontFamilyProperty, value);
		}

		public static readonly BindableProperty PlaceholderFontSizeProperty =
			BindableProperty.Create(
				propertyName: "PlaceholderFontSize",
				returnType: typeof(double),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public double PlaceholderFontSize
		{
			get => (double)GetValue(PlaceholderFontSizeProperty);
			set => SetValue(PlaceholderFontSizeProperty, value);
		}

		public static readonly BindableProperty FloatingLabelFontFamilyProperty =
			BindableProperty.Create(
				propertyName: "FloatingLabelFontFamily",
				returnType: typeof(string),
				declaringType: typeof(MaterialEntry),
				defaultValue: default(string),
				defaultBindingMode: BindingMode.OneWay);

		public string FloatingLabelFontFamily
		{
			get => (string)GetValue(FloatingLabelFontFamilyProperty);
			set => SetValue(FloatingLabelFontFamilyProperty, value);
		}

		public static readonly BindableProperty FloatingLabelFontSizeProperty =
			BindableProperty.Create(
				propertyName: "FloatingLabelFontSize",
				returnType: typeof(double),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public double FloatingLabelFontSize
		{
			get => (double)GetValue(FloatingLabelFontSizeProperty);
			set => SetValue(FloatingLabelFontSizeProperty, value);
		}

		/// <summary>
		/// The floating label color is separate from TextColor and PlaceholderColor, which come
		/// from the inherited Entry.
		/// </summary>
		public static readonly BindableProperty FloatingLabelTextColorProperty =
			BindableProperty.Create(
				propertyName: "FloatingLabelTextColor",
				returnType: typeof(Color),
				declaringType: typeof(MaterialEntry),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public Color FloatingLabelTextColor
		{
			get => (Color)GetValue(FloatingLabelTextColorProperty);
			set => SetValue(FloatingLabelTextColorProperty, value);
		}

		/// <summary>
		/// Explicit interface members send interface reads and writes to the inherited Entry
		/// properties. This lets shared code style an Entry through IMaterialTextInputControl
		/// without a second backing store.
		/// </summary>
		Color IMaterialTextInputControl.TextColor { get => TextColor; set => TextColor = value; }

		/// <summary>
		/// Like TextColor, this forwards to the inherited Entry.PlaceholderColor, so setting it
		/// through the interface or directly on the Entry changes the same value.
		/// </summary>
		Color IMaterialTextInputControl.PlaceholderColor { get => PlaceholderColor; set => PlaceholderColor = value; }

		/// <summary>
		/// BackgroundColor is inherited from VisualElement; forwarding keeps one value for both
		/// access paths.
		/// </summary>
		Color IMaterialTextInputControl.BackgroundColor { get => BackgroundColor; set => BackgroundColor = value; }

		/// <summary>
		/// Its value comes from Entry.Text.
		/// </summary>
		string IMaterialTextInputControl.Text { get => Text; set => Text = value; }
	}
}
