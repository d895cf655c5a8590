/*
 * Pairs a temporary local file's path with a URL, and is disposable so its holder controls its
 * lifetime.
 */
namespace Presentation.UI.Generic.Contract.WebView
{
    using System;

    public interface ILocalTempFile : IDisposable
    {
        string Url { get; }
        string LocalFilePath { get; }
    }
}
