/*
 * A disposable scan output with a title and pages, where each page is a temp-file media result.
 */
using System;
using System.Collections.Generic;

namespace ApplicationService.Contract.Media
{
    public interface ITempFileDocumentScanResult : IDisposable
    {
        string DocumentTitle { get; }

        IEnumerable<ITempFileDocumentScanMediaResult> Pages { get; }
    }
}
