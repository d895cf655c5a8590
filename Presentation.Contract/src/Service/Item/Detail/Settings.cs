/*
 * Item detail option: whether to load the plan viewer control automatically.
 */
namespace Presentation.Contract.Service.Item.Detail
{
    public struct Settings
    {
        public bool AutoLoadPlanViewerControl { get; set; }
    }
}
