/*
 * Document scanning contract with a support flag that returns temp-file page results for the same
 * scanning configuration.
 */
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media
{
    public interface ITempFileDocumentScanningService
    {
        bool IsSupported { get; }

        Task<ITempFileDocumentScanResult> ScanDocumentAsync(DocumentScanningConfiguration configuration);
    }
}
