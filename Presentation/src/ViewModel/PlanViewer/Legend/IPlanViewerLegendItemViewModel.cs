/*
 * A navigable legend entry that points at its root item and counts its sub-items.
 */
using ApplicationService.Contract.Navigation;

namespace Presentation.ViewModel.PlanViewer.Legend
{
    public interface IPlanViewerLegendItemViewModel : IBaseViewModel, INavigableViewModel
    {
        PlanViewerLegendItemViewModel RootItem { get; }

        int SubItemCount { get; }
    }
}
