/*
 * Input method that exposes a command for scanning an NFC tag.
 */
namespace Presentation.ViewModel.Common.InputMethod
{
    using System.Windows.Input;

    public interface INFCTagScannerInputMethod : IInputMethod
    {
        ICommand ScanNFCTagCommand { get; }
    }
}
