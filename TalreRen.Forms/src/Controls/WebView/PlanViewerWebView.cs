
/*
 * Adds no behaviour. It only fixes the delegate type to the plan viewer contract.
 */
namespace TalreRen.Forms.Controls.WebView
{
    public class PlanViewerWebView : BaseWebView<Presentation.UI.Generic.Contract.PlanViewer.IPlanViewerWebViewDelegate>
    {
        public PlanViewerWebView()
        {
        }
    }
}
