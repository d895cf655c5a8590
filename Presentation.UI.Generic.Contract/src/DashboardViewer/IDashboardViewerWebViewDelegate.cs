/*
 * Declares the dashboard viewer's web-view contract, adding an asynchronous initialization step
 * and a way to set the zoom scale.
 */
namespace Presentation.UI.Generic.Contract.DashboardViewer
{
    using System.Threading.Tasks;
    using Presentation.UI.Generic.Contract.WebView;

    public interface IDashboardViewerWebViewDelegate : IWebViewDelegate
    {        
        Task InitDashboardViewerWebViewAsync();
        void SetZoomScale(float zoomScale);
    }
}
