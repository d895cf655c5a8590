
namespace TalreRen.Forms.Controls.WebView
{
    /// <summary>
    /// Exposes the dashboard viewer delegate through the inherited binding.
    /// </summary>
    public class DashboardViewerWebView : BaseWebView<Presentation.UI.Generic.Contract.DashboardViewer.IDashboardViewerWebViewDelegate>
    {
        public DashboardViewerWebView()
        {
        }

        /// <summary>
        /// Drops the loaded page once the page has taken this web view out of its layout.
        /// </summary>
        public void Dispose()
        {
            Source = null;
        }
    }
}
