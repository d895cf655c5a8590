
/*
 * Adds no behaviour. It only fixes the delegate type to the form template viewer contract.
 */
namespace TalreRen.Forms.Controls.WebView
{
    public class FormTemplateViewerWebView : BaseWebView<Presentation.UI.Generic.Contract.FormTemplateViewer.IFormTemplateViewerWebViewDelegate>
    {
        public FormTemplateViewerWebView()
        {
        }
    }
}
