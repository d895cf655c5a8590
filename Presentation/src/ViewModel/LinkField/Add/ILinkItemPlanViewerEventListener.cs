/*
 * Callbacks a plan-viewer based link flow receives when an item is added, removed or selected,
 * each carrying that item's context.
 */
using Presentation.Contract.Context;

namespace Presentation.ViewModel.LinkField.Add
{
    public interface ILinkItemPlanViewerEventListener
    {
        void OnItemAdded(IPlanViewerItemContext itemContext);

        void OnItemRemoved(IPlanViewerItemContext itemContext);

        void OnItemSelected(IPlanViewerItemContext itemContext);
    }
}
