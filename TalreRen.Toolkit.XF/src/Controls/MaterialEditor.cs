/*
 * Declares an Editor subclass that exposes material-style settings as bindable properties: stroke
 * colour and width for normal, focused and disabled states, assistive text with its colour and
 * size, a clear-button mode, a line count, and placeholder and floating-label fonts and colours.
 * No code here reads these values or reacts when they change; the class only stores them. Each
 * public property is a thin CLR wrapper over a static BindableProperty, and the value lives in the
 * BindableObject store. The explicit IMaterialTextInputControl members forward text and colours to
 * the inherited Editor properties, so code using the interface shares state with code using the
 * control.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    public class MaterialEditor : Editor, IMaterialTextInputControl
    {
        /// <summary>
        /// Every property below follows this pattern. The descriptor is registered under nameof of
        /// its wrapper, so the name used by bindings and change notifications stays equal to the
        /// CLR property after a rename. BindingMode.TwoWay as the default means a binding that
        /// names no mode also writes changes made on the control back to its source.
        /// </summary>
        public static readonly BindableProperty EditorTypeProperty = BindableProperty.Create(nameof(EditorType), typeof(EditorType), typeof(MaterialEditor), null, BindingMode.TwoWay);

        /// <summary>
        /// The getter and setter only call GetValue and SetValue. XAML and bindings write through
        /// the descriptor, not this setter, so any logic added here would be skipped for them.
        /// </summary>
        public EditorType EditorType
        {
            get => (EditorType)GetValue(EditorTypeProperty);
            set => SetValue(EditorTypeProperty, value);
        }

        public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public Color StrokeColor
        {
            get => (Color)GetValue(StrokeColorProperty);
            set => SetValue(StrokeColorProperty, value);
        }

        /// <summary>
        /// StrokeWidth and FocusedStrokeWidth are registered as int, unlike the double font and
        /// text sizes further down.
        /// </summary>
        public static readonly BindableProperty StrokeWidthProperty = BindableProperty.Create(nameof(StrokeWidth), typeof(int), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public int StrokeWidth
        {
            get => (int)GetValue(StrokeWidthProperty);
            set => SetValue(StrokeWidthProperty, value);
        }

        /// <summary>
        /// The disabled and focused colours are stored apart from StrokeColor. Nothing in this
        /// class switches between them when IsEnabled or focus changes.
        /// </summary>
        public static readonly BindableProperty DisabledStrokeColorProperty = BindableProperty.Create(nameof(DisabledStrokeColor), typeof(Color), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public Color DisabledStrokeColor
        {
            get => (Color)GetValue(DisabledStrokeColorProperty);
            set => SetValue(DisabledStrokeColorProperty, value);
        }

        public static readonly BindableProperty FocusedStrokeColorProperty = BindableProperty.Create(nameof(FocusedStrokeColor), typeof(Color), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public Color FocusedStrokeColor
        {
            get => (Color)GetValue(FocusedStrokeColorProperty);
            set => SetValue(FocusedStrokeColorProperty, value);
        }

        public static readonly BindableProperty FocusedStrokeWidthProperty = BindableProperty.Create(nameof(FocusedStrokeWidth), typeof(int), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public int FocusedStrokeWidth
        {
            get => (int)GetValue(FocusedStrokeWidthProperty);
            set => SetValue(FocusedStrokeWidthProperty, value);
        }

        /// <summary>
        /// Plain string with a null default; nothing here checks or trims it.
        /// </summary>
        public static readonly BindableProperty AssistiveTextProperty = BindableProperty.Create(nameof(AssistiveText), typeof(string), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public string AssistiveText
        {
            get => (string)GetValue(AssistiveTextProperty);
            set => SetValue(AssistiveTextProperty, value);
        }

        public static readonly BindableProperty AssistiveTextColorProperty = BindableProperty.Create(nameof(AssistiveTextColor), typeof(Color), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public Color AssistiveTextColor
        {
            get => (Color)GetValue(AssistiveTextColorProperty);
            set => SetValue(AssistiveTextColorProperty, value);
        }

        public static readonly BindableProperty AssistiveTextSizeProperty = BindableProperty.Create(nameof(AssistiveTextSize), typeof(double), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public double AssistiveTextSize
        {
            get => (double)GetValue(AssistiveTextSizeProperty);
            set => SetValue(AssistiveTextSizeProperty, value);
        }

        public static readonly BindableProperty ClearButtonViewModeProperty = BindableProperty.Create(nameof(ClearButtonViewMode), typeof(ViewMode), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public ViewMode ClearButtonViewMode
        {
            get => (ViewMode)GetValue(ClearButtonViewModeProperty);
            set => SetValue(ClearButtonViewModeProperty, value);
        }

        /// <summary>
        /// Lines is the only property given an explicit default, so it reads -1 until something
        /// sets it. Every other property passes null.
        /// </summary>
        public static readonly BindableProperty LinesProperty = BindableProperty.Create(nameof(Lines), typeof(int), typeof(MaterialEditor), defaultValue: -1, BindingMode.TwoWay);

        public int Lines
        {
            get => (int)GetValue(LinesProperty);
            set => SetValue(LinesProperty, value);
        }

        /// <summary>
        /// The placeholder font family and size are kept apart from the FontFamily and FontSize
        /// inherited from Editor, so setting one pair leaves the other unchanged.
        /// </summary>
        public static readonly BindableProperty PlaceholderFontFamilyProperty = BindableProperty.Create(nameof(PlaceholderFontFamily), typeof(string), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public string PlaceholderFontFamily
        {
            get => (string)GetValue(PlaceholderFontFamilyProperty);
            set => SetValue(PlaceholderFontFamilyProperty, value);
        }

        public static readonly BindableProperty PlaceholderFontSizeProperty = BindableProperty.Create(nameof(PlaceholderFontSize), typeof(double), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public double PlaceholderFontSize
        {
            get => (double)GetValue(PlaceholderFontSizeProperty);
            set => SetValue(PlaceholderFontSizeProperty, value);
        }

        /// <summary>
        /// The floating-label font and colour properties are likewise independent of the inherited
        /// text and placeholder settings.
        /// </summary>
        public static readonly BindableProperty FloatingLabelFontFamilyProperty = BindableProperty.Create(nameof(FloatingLabelFontFamily), typeof(string), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public string FloatingLabelFontFamily
        {
            get => (string)GetValue(FloatingLabelFontFamilyProperty);
            set => SetValue(FloatingLabelFontFamilyProperty, value);
        }

        public static readonly BindableProperty FloatingLabelFontSizeProperty = BindableProperty.Create(nameof(FloatingLabelFontSize), typeof(double), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public double FloatingLabelFontSize
        {
            get => (double)GetValue(FloatingLabelFontSizeProperty);
            set => SetValue(FloatingLabelFontSizeProperty, value);
        }

        public static readonly BindableProperty FloatingLabelTextColorProperty = BindableProperty.Create(nameof(FloatingLabelTextColor), typeof(Color), typeof(MaterialEditor), null, BindingMode.TwoWay);

        public Color FloatingLabelTextColor
        {
            get => (Color)GetValue(FloatingLabelTextColorProperty);
            set => SetValue(FloatingLabelTextColorProperty, value);
        }

        /// <summary>
        /// The interface's colour members forward to the inherited Editor properties. Setting them
        /// through the interface changes the same values a page sets directly, and they add no
        /// separate storage.
        /// </summary>
        Color IMaterialTextInputControl.TextColor
        {
            get => base.TextColor;
            set => base.TextColor = value;
        }

        /// <summary>
        /// Explicit implementations are reachable only through an IMaterialTextInputControl
        /// reference. On a MaterialEditor variable, PlaceholderColor resolves to the inherited
        /// Editor property, which holds the same value.
        /// </summary>
        Color IMaterialTextInputControl.PlaceholderColor
        {
            get => base.PlaceholderColor;
            set => base.PlaceholderColor = value;
        }

        /// <summary>
        /// BackgroundColor forwards to the inherited VisualElement property, so styles and triggers
        /// that set it are seen through the interface as well.
        /// </summary>
        Color IMaterialTextInputControl.BackgroundColor
        {
            get => base.BackgroundColor;
            set => base.BackgroundColor = value;
        }

        /// <summary>
        /// Both forward to Editor.Text, so reads and writes through the interface stay in step with
        /// normal text binding.
        /// </summary>
        string IMaterialTextInputControl.Text
        {
            // Assigning through the interface sets the same bindable Text property, so it raises
            // the same change notifications as setting Text on the control directly.
            get => base.Text;
            set => base.Text = value;
        }
    }
}
