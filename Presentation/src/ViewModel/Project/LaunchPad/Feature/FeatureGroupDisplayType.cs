/*
 * Layouts for a feature group on the launch pad: list or grid.
 */
namespace Presentation.ViewModel.Project.LaunchPad.Feature
{
    public enum FeatureGroupDisplayType
    {
        List,
        Grid
    }
}
