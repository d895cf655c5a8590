/*
 * Declares a content view whose look is set through six bindable properties: background and border
 * colors for an enabled and a disabled state, plus two Style values. Each property stores its
 * value in the Xamarin.Forms property system through GetValue and SetValue, so callers can set it
 * directly, bind it or set it from a style. The constructor loads the view's XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls.Field
{
    public partial class ImageBasedFieldEditorContentView : BaseImageBasedFieldEditorContentView
    {

        /// <summary>
        /// Registered with no default value or change callback, so a value read before any is set
        /// is the property type's default. The other five properties follow the same pattern.
        /// </summary>
        public static readonly BindableProperty EnabledCardViewBackgroundColorProperty = BindableProperty.Create(nameof(EnabledCardViewBackgroundColor), typeof(Color), typeof(ImageBasedFieldEditorContentView));

        public Color EnabledCardViewBackgroundColor
        {
            // The cast is needed because GetValue returns object; the registered Color type keeps
            // it valid.
            get => (Color)GetValue(EnabledCardViewBackgroundColorProperty);
            set => SetValue(EnabledCardViewBackgroundColorProperty, value);
        }

        public static readonly BindableProperty DisabledCardViewBackgroundColorProperty = BindableProperty.Create(nameof(DisabledCardViewBackgroundColor), typeof(Color), typeof(ImageBasedFieldEditorContentView));

        public Color DisabledCardViewBackgroundColor
        {
            get => (Color)GetValue(DisabledCardViewBackgroundColorProperty);
            set => SetValue(DisabledCardViewBackgroundColorProperty, value);
        }

        public static readonly BindableProperty EnabledCardViewBorderColorProperty = BindableProperty.Create(nameof(EnabledCardViewBorderColor), typeof(Color), typeof(ImageBasedFieldEditorContentView));

        public Color EnabledCardViewBorderColor
        {
            get => (Color)GetValue(EnabledCardViewBorderColorProperty);
            set => SetValue(EnabledCardViewBorderColorProperty, value);
        }

        public static readonly BindableProperty DisabledCardViewBorderColorProperty = BindableProperty.Create(nameof(DisabledCardViewBorderColor), typeof(Color), typeof(ImageBasedFieldEditorContentView));

        public Color DisabledCardViewBorderColor
        {
            get => (Color)GetValue(DisabledCardViewBorderColorProperty);
            set => SetValue(DisabledCardViewBorderColorProperty, value);
        }

        /// <summary>
        /// Holds a Style object rather than a color, so a caller can pass a whole set of setters at
        /// once; null is a legal value.
        /// </summary>
        public static readonly BindableProperty ImageTypedContainerMaterialFrameStyleProperty = BindableProperty.Create(nameof(ImageTypedContainerMaterialFrameStyle), typeof(Style), typeof(ImageBasedFieldEditorContentView));

        public Style ImageTypedContainerMaterialFrameStyle
        {
            get => (Style)GetValue(ImageTypedContainerMaterialFrameStyleProperty);
            set => SetValue(ImageTypedContainerMaterialFrameStyleProperty, value);
        }

        public static readonly BindableProperty PlaceholderLabelWithIconStyleProperty = BindableProperty.Create(nameof(PlaceholderLabelWithIconStyle), typeof(Style), typeof(ImageBasedFieldEditorContentView));

        public Style PlaceholderLabelWithIconStyle
        {
            get => (Style)GetValue(PlaceholderLabelWithIconStyleProperty);
            set => SetValue(PlaceholderLabelWithIconStyleProperty, value);
        }

        /// <summary>
        /// InitializeComponent builds the child elements declared in the XAML half of this partial
        /// class, so those elements exist only after this call.
        /// </summary>
        public ImageBasedFieldEditorContentView()
        {
            InitializeComponent();
        }
    }
}
