/*
 * Extends the shared web-view contract with a single asynchronous initialization step for the
 * panorama image viewer.
 */
namespace Presentation.UI.Generic.Contract.ImageViewer
{
    using System.Threading.Tasks;
    using Presentation.UI.Generic.Contract.WebView;

    public interface IPanoramaImageViewerWebViewDelegate : IWebViewDelegate
    {
        Task InitPanoramaImageViewerWebViewAsync();
    }
}
