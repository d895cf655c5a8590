/*
 * Wraps a document scanning service so that a scan comes back with every page copied into its own
 * temporary file. ScanDocumentAsync awaits the inner scan, returns null on a null result, copies
 * the pages one at a time in their original order, and returns a result that owns the page
 * wrappers. The inner scan result is disposed when its using block ends, after all copies have
 * finished. Disposing the returned result passes its page list to DisposeItemsAndClear, once.
 */
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using Common.EnumConverter;
using Common.Extension;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ApplicationService.Media
{
    public class TempFileDocumentScanningService : ITempFileDocumentScanningService
    {
        private readonly IDocumentScanningService _documentScanningService;

        private readonly IFileService _fileService;

        public TempFileDocumentScanningService(
            IDocumentScanningService documentScanningService,
            IFileService fileService)
        {
            _documentScanningService = documentScanningService;
            _fileService = fileService;

            documentScanningService.AssertNotNull(nameof(documentScanningService));
            fileService.AssertNotNull(nameof(fileService));
        }

        /// <summary>
        /// Passes the inner service's value through unchanged, with no caching.
        /// </summary>
        public bool IsSupported => _documentScanningService.IsSupported;

        public async Task<ITempFileDocumentScanResult> ScanDocumentAsync(
            DocumentScanningConfiguration configuration)
        {
            using (var result = await _documentScanningService.ScanDocumentAsync(configuration))
            {
                if (result == null)
                {
                    return null;
                }

                var tempFilePages = new List<TempFileDocumentScanMediaResult>();
                // Each copy is awaited before the next page starts, so temp files are created one
                // at a time in page order; a scan with no pages yields an empty page list.
                foreach (var page in result.Pages)
                {
                    var tempFile = await CopyToTempFileAsync(page);
                    var tempFileMediaResult = new TempFileDocumentScanMediaResult(page, tempFile);
                    tempFilePages.Add(tempFileMediaResult);
                }

                // The title is read from the inner result before the using block disposes it.
                return new TempFileDocumentScanResult(result.DocumentTitle, tempFilePages);
            }
        }

        private Task<ITempFile> CopyToTempFileAsync(IDocumentScanMediaResult mediaResult)
        {
            // Names follow the camera decorator's pattern with a "scan_" prefix, e.g.
            // "scan_<guid>.pdf" when ToExtension returns "pdf".
            return _fileService.CreateTempFileFromStreamAsync(mediaResult.GetStream(), () => Path.ChangeExtension($"scan_{Guid.NewGuid()}", mediaResult.FileFormatType.ToExtension()), true);
        }

        private class TempFileDocumentScanResult : ITempFileDocumentScanResult
        {
            private readonly string _documentTitle;
            private readonly IList<ITempFileDocumentScanMediaResult> _pages;
            /// <summary>
            /// Makes a second Dispose call do nothing, so the page list is handled only once.
            /// </summary>
            private bool _disposedValue;

            public TempFileDocumentScanResult(string documentTitle, IEnumerable<ITempFileDocumentScanMediaResult> pages)
            {
                _documentTitle = documentTitle;
                // ToList takes a snapshot, so Pages stays stable even if the caller's sequence is
                // lazy or changes later.
                _pages = pages.ToList();
            }

            public string DocumentTitle => _documentTitle;

            public IEnumerable<ITempFileDocumentScanMediaResult> Pages => _pages;

            protected virtual void Dispose(bool disposing)
            {
                if (!_disposedValue)
                {
                    if (disposing)
                    {
                        // Runs only on an explicit Dispose call, because that is the only path
                        // that passes true.
                        _pages.DisposeItemsAndClear();
                    }
                    _disposedValue = true;
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        private class TempFileDocumentScanMediaResult : TempFileMediaResult<IDocumentScanMediaResult>, ITempFileDocumentScanMediaResult
        {
            public TempFileDocumentScanMediaResult(IDocumentScanMediaResult mediaResult, ITempFile tempFile) : base(mediaResult, tempFile)
            {
            }
        }
    }
}
