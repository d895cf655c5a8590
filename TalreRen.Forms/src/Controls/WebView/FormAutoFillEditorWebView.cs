
/*
 * Adds no behaviour. It only fixes the delegate type to the form auto-fill editor contract.
 */
namespace TalreRen.Forms.Controls.WebView
{
    public class FormAutoFillEditorWebView : BaseWebView<Presentation.UI.Generic.Contract.FormViewer.IFormAutoFillEditorWebViewDelegate>
    {
        public FormAutoFillEditorWebView()
        {
        }
    }
}
