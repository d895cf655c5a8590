/*
 * A disposable handle to a temp file, reporting its path and whether disposal deletes it.
 */
using System;

namespace ApplicationService.Contract.File
{
    public interface ITempFile : IDisposable
    {
        string FilePath { get; }

        bool WillBeDeletedWhenDisposed { get; }
    }
}
