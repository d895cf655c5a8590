/*
 * Extends the shared web-view contract with a single asynchronous initialization step for the form
 * template viewer.
 */
namespace Presentation.UI.Generic.Contract.FormTemplateViewer
{
    using System.Threading.Tasks;
    using Presentation.UI.Generic.Contract.WebView;

    public interface IFormTemplateViewerWebViewDelegate : IWebViewDelegate
    {
        Task InitFormTemplateViewerWebViewAsync();
    }
}
