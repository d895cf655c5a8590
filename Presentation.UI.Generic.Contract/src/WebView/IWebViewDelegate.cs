/*
 * Defines the base contract that each viewer delegate here extends. It covers navigating to a URI
 * and evaluating script, either with an optional callback or as a task. It also exposes observable
 * streams of errors and named script messages, and wraps streams as disposable local temp files.
 */
namespace Presentation.UI.Generic.Contract.WebView
{
    using System;
    using System.IO;
    using System.Threading.Tasks;

    public interface IWebViewDelegate : IDisposable
    {
        IObservable<Exception> Exceptions { get; }

        IObservable<IJsMessage> JsMessages(string eventName);

        Task NavigateToAsync(Uri uri);
        void EvaluateJavaScript(string jsScript, Action<object, ICallbackError> callback = null);
        Task<object> EvaluateJavaScriptAsync(string jsScript);
        Task<ILocalTempFile> CreateLocalTempFileFromStreamAsync(Stream stream, Func<string> fileNameFactory=null);
     }
}
