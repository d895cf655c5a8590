/*
 * Contract that scans a barcode according to a configuration and returns its text.
 */
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media
{
    public interface IBarcodeScanningService
    {
        Task<string> ScanBarcodeAsync(BarcodeScanningConfiguration configuration);
    }
}
