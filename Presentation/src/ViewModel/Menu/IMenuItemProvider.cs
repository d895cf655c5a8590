using DynamicData;

namespace Presentation.ViewModel.Menu
{
    /// <summary>
    /// Provides the menu items.
    /// </summary>
    public interface IMenuItemProvider
    {
        /// <summary>
        /// A live list, so menu changes reach bound views without reloading.
        /// </summary>
        IObservableList<MenuItemViewModel> GetMenuItems();
    }
}
