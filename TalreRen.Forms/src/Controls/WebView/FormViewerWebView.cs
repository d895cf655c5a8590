
/*
 * Adds no behaviour. It only fixes the delegate type to the form viewer contract.
 */
namespace TalreRen.Forms.Controls.WebView
{
    public class FormViewerWebView : BaseWebView<Presentation.UI.Generic.Contract.FormViewer.IFormViewerWebViewDelegate>
    {
        public FormViewerWebView()
        {
        }
    }
}
