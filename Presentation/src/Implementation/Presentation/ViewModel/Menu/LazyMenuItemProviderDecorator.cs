/*
 * Defers creating the wrapped menu item provider until menu items are first requested, then
 * forwards every request to that one instance.
 */
using System;
using Common.Extension;
using Presentation.ViewModel.Menu;
using DynamicData;

namespace Presentation.Implementation.Presentation.ViewModel.Menu
{
    public class LazyMenuItemProviderDecorator : IMenuItemProvider
    {
        private readonly Lazy<IMenuItemProvider> _innerMenuItemProvider;

        public LazyMenuItemProviderDecorator(Lazy<IMenuItemProvider> innerMenuItemProvider)
        {
            innerMenuItemProvider.AssertNotNull(nameof(innerMenuItemProvider));

            _innerMenuItemProvider = innerMenuItemProvider;
        }

        public IObservableList<MenuItemViewModel> GetMenuItems()
        {
            // The first call here creates the inner provider; later calls reuse it.
            return _innerMenuItemProvider.Value.GetMenuItems();
        }
    }
}
