/*
 * Contract that reports whether scanning is supported and scans a document into a disposable
 * result.
 */
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media
{
    public interface IDocumentScanningService
    {
        bool IsSupported { get; }

        Task<IDocumentScanResult> ScanDocumentAsync(DocumentScanningConfiguration configuration);
    }
}
