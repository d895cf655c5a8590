/*
 * A content view offers barcode and NFC scan commands and picks which action its inner
 * multi-action button shows first. The control binds to itself, so its own bindable properties
 * feed the markup. A change to any of the three properties calls UpdateDefaultActionButton. That
 * call moves the selection away from the input-method selector only while the selector is still
 * the selected action.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Controls.MultiActionButton
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InputMethodMultiActionButton : ContentView
	{
        public static readonly BindableProperty ScanBarcodeCommandProperty = BindableProperty.Create(
            propertyName: nameof(ScanBarcodeCommand),
            returnType: typeof(System.Windows.Input.ICommand),
            declaringType: typeof(InputMethodMultiActionButton),
            defaultValue: default(System.Windows.Input.ICommand),
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ScanNFCTagCommandProperty = BindableProperty.Create(
            propertyName: nameof(ScanNFCTagCommand),
            returnType: typeof(System.Windows.Input.ICommand),
            declaringType: typeof(InputMethodMultiActionButton),
            defaultValue: default(System.Windows.Input.ICommand),
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Defaults to Unknown, which matches neither branch in UpdateDefaultActionButton, so the
        /// selection stays as it is until Barcode or NFC is set.
        /// </summary>
        public static readonly BindableProperty DefaultInputMethodProperty = BindableProperty.Create(
            propertyName: nameof(DefaultInputMethod),
            returnType: typeof(InputMethodType),
            declaringType: typeof(InputMethodMultiActionButton),
            defaultValue: InputMethodType.Unknown,
            defaultBindingMode: BindingMode.OneWay);

        public InputMethodMultiActionButton()
		{
            // Set before InitializeComponent so bindings created while the markup loads resolve
            // against this control's properties.
            this.BindingContext = this;

            InitializeComponent();
        }

        public System.Windows.Input.ICommand ScanBarcodeCommand
        {
            set => SetValue(ScanBarcodeCommandProperty, value);
            get => (System.Windows.Input.ICommand)GetValue(ScanBarcodeCommandProperty);
        }

        public System.Windows.Input.ICommand ScanNFCTagCommand
        {
            set => SetValue(ScanNFCTagCommandProperty, value);
            get => (System.Windows.Input.ICommand)GetValue(ScanNFCTagCommandProperty);
        }

        public InputMethodType DefaultInputMethod
        {
            set => SetValue(DefaultInputMethodProperty, value);
            get => (InputMethodType)GetValue(DefaultInputMethodProperty);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Both command properties are checked as well as DefaultInputMethod, so the default
            // selection is re-evaluated whenever any of the three changes.
            if (propertyName == ScanBarcodeCommandProperty.PropertyName ||
                propertyName == ScanNFCTagCommandProperty.PropertyName ||
                propertyName == DefaultInputMethodProperty.PropertyName)
            {
                UpdateDefaultActionButton();
            }
        }

        private void UpdateDefaultActionButton()
        {
            // The default is applied only while the selector is still the selected action. For
            // example, setting NFC switches the selection to the NFC button; setting Barcode
            // afterwards does nothing, because the selector is no longer selected.
            if (MultiActionButton.SelectedAction != SelectInputMethodActionButton)
            {
                return;
            }

            if (DefaultInputMethod == InputMethodType.Barcode)
            {
                MultiActionButton.SelectedAction = ScanBarcodeActionButton;
            }
            else if (DefaultInputMethod == InputMethodType.NFC)
            {
                MultiActionButton.SelectedAction = ScanNFCTagActionButton;
            }
        }
    }
}
