/*
 * Steps a quick add can take on a plan; Unknown is the default.
 */
namespace Presentation.ViewModel.PlanViewer.Add
{
    public enum QuickAddItemAction
    {
        Unknown,
        ChangeLocation,
        ChangeItemProfile,  
        AddItem,
    }
}
