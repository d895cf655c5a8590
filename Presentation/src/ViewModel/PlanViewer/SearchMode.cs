/*
 * The plan viewer searches either drawings or locations; the numeric values are set explicitly.
 */
namespace Presentation.ViewModel.PlanViewer
{
    public enum SearchMode
    {
        Drawing = 0,
        Location = 1
    }
}
