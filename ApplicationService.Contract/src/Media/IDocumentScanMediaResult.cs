using ApplicationService.Contract.File;

namespace ApplicationService.Contract.Media
{
    /// <summary>
    /// One scanned page.
    /// </summary>
    public interface IDocumentScanMediaResult : IMediaResult
    {
    }

    /// <summary>
    /// One scanned page held in a temp file.
    /// </summary>
    public interface ITempFileDocumentScanMediaResult : IDocumentScanMediaResult, ITempFile
    {
    }
}
