
/*
 * Adds no behaviour. It only fixes the delegate type to the form history viewer contract.
 */
namespace TalreRen.Forms.Controls.WebView
{
    public class FormHistoryViewerWebView : BaseWebView<Presentation.UI.Generic.Contract.FormViewer.IFormHistoryViewerWebViewDelegate>
    {
        public FormHistoryViewerWebView()
        {
        }
    }
}
