/*
 * A disposable scan output holding the document title and its pages as media results.
 */
using System;
using System.Collections.Generic;

namespace ApplicationService.Contract.Media
{
    public interface IDocumentScanResult : IDisposable
    {
        string DocumentTitle { get; }

        IEnumerable<IDocumentScanMediaResult> Pages { get; }
    }
}
