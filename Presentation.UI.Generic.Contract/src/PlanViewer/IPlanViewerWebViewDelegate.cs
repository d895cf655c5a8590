/*
 * Extends the shared web-view contract with a single asynchronous initialization step for the plan
 * viewer.
 */
namespace Presentation.UI.Generic.Contract.PlanViewer
{
    using System.Threading.Tasks;
    using Presentation.UI.Generic.Contract.WebView;

    public interface IPlanViewerWebViewDelegate : IWebViewDelegate
    {
        Task InitPlanViewerWebViewAsync();
    }
}
