/*
 * Extends the shared web-view contract with a single asynchronous initialization step for the form
 * viewer.
 */
namespace Presentation.UI.Generic.Contract.FormViewer
{
    using System.Threading.Tasks;
    using Presentation.UI.Generic.Contract.WebView;

    public interface IFormViewerWebViewDelegate : IWebViewDelegate
    {
        Task InitFormViewerWebViewAsync();
    }
}
