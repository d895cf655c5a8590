/*
 * Single-line text field editor that builds on the shared text-based editor base class, handing it
 * the XAML-declared Entry through the TextInputView override and exposing a bindable Style
 * property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls.Field
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SingleLineTextBasedFieldEditorContentView : BaseTextBasedFieldEditorContentView
    {
        public SingleLineTextBasedFieldEditorContentView()
        {
            // Must run before TextInputView is read, because it assigns the Entry reference that
            // property returns.
            InitializeComponent();
        }

        #region bindable properties

        /// <summary>
        /// Defaults to null, so no style is set unless a binding or setter supplies one.
        /// </summary>
        public static readonly BindableProperty MaterialEntryStyleProperty =
            BindableProperty.Create(
                propertyName: nameof(MaterialEntryStyle),
                returnType: typeof(Style),
                declaringType: typeof(SingleLineTextBasedFieldEditorContentView),
                defaultValue: null);

        public Style MaterialEntryStyle
        {
            get => (Style)GetValue(MaterialEntryStyleProperty);
            set => SetValue(MaterialEntryStyleProperty, value);
        }

        #endregion bindable properties

        ////------------------

        #region Abstract overrides

        protected override InputView TextInputView => Entry;

        #endregion Abstract overrides
    }
}
