/*
 * Answers whether a given plan view feature is enabled.
 */
namespace Presentation.ViewModel.PlanViewer.Control
{
    public interface IPlanViewerFeatureManager
    {
        bool IsFeatureEnabled(PlanViewFeature planViewFeature);
    }
}
