/*
 * Multi-line variant of the text-based field editor: it adds a bindable MaterialEditorStyle
 * property and gives the base class Editor as its text input.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls.Field
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiLineTextBasedFieldEditorContentView : BaseTextBasedFieldEditorContentView
    {
        /// <summary>
        /// Registered with no default value, so MaterialEditorStyle is null until it is set or
        /// bound.
        /// </summary>
        public static readonly BindableProperty MaterialEditorStyleProperty = BindableProperty.Create(nameof(MaterialEditorStyle), typeof(Style), typeof(MultiLineTextBasedFieldEditorContentView));
        public MultiLineTextBasedFieldEditorContentView()
        {
            InitializeComponent();
        }

        public Style MaterialEditorStyle
        {
            get => (Style)GetValue(MaterialEditorStyleProperty);
            set => SetValue(MaterialEditorStyleProperty, value);
        }

        /// <summary>
        /// Overrides the base class's TextInputView so that it returns Editor.
        /// </summary>
        protected override InputView TextInputView => Editor;
    }
}
