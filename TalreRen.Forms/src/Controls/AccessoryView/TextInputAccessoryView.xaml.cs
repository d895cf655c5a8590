/*
 * A StackLayout whose children come from its companion XAML and which exposes two bindable
 * ICommand properties, one for barcode scanning and one for NFC tag scanning, so a hosting page
 * can bind its commands to them.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TalreRen.Forms.Controls.AccessoryView
{
    public partial class TextInputAccessoryView : StackLayout
    {
        /// <summary>
        /// No default value is given, so each command stays null until it is bound or set.
        /// </summary>
        public static readonly BindableProperty ScanBarcodeCommandProperty =
            BindableProperty.Create(
                nameof(ScanBarcodeCommand),
                typeof(ICommand),
                typeof(TextInputAccessoryView));

        public static readonly BindableProperty ScanNFCTagCommandProperty =
            BindableProperty.Create(
                nameof(ScanNFCTagCommand),
                typeof(ICommand),
                typeof(TextInputAccessoryView));

        public TextInputAccessoryView()
        {
            // Builds the children declared in the XAML.
            InitializeComponent();
        }

        public ICommand ScanBarcodeCommand
        {
            // Reads the bindable property, so a bound value and a directly set value are the same
            // value.
            get => (ICommand)GetValue(ScanBarcodeCommandProperty);
            set => SetValue(ScanBarcodeCommandProperty, value);
        }
        public ICommand ScanNFCTagCommand
        {
            get => (ICommand)GetValue(ScanNFCTagCommandProperty);
            set => SetValue(ScanNFCTagCommandProperty, value);
        }
    }
}
