/*
 * Extends the shared web-view contract with a single asynchronous initialization step for the form
 * auto-fill editor.
 */
namespace Presentation.UI.Generic.Contract.FormViewer
{
    using System.Threading.Tasks;
    using Presentation.UI.Generic.Contract.WebView;

    public interface IFormAutoFillEditorWebViewDelegate : IWebViewDelegate
    {
        Task InitFormAutoFillEditorWebViewAsync();
    }
}
