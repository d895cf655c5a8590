
/*
 * Adds no behaviour. It only fixes the delegate type to the panorama image viewer contract.
 */
namespace TalreRen.Forms.Controls.WebView
{
    public class PanoramaImageViewerWebView : BaseWebView<Presentation.UI.Generic.Contract.ImageViewer.IPanoramaImageViewerWebViewDelegate>
    {
        public PanoramaImageViewerWebView()
        {
        }
    }
}
