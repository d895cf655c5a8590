/*
 * Input method that exposes a command for scanning a barcode.
 */
namespace Presentation.ViewModel.Common.InputMethod
{
    using System.Windows.Input;

    public interface IBarcodeScannerInputMethod : IInputMethod
    {
        ICommand ScanBarcodeCommand { get; }
    }
}
