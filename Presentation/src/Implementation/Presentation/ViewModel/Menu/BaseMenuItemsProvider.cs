/*
 * Base for menu item providers: keeps the logger and the injected menu item factory, and gives
 * subclasses two CreateMenuItem overloads that both end in that factory. Subclasses implement
 * GetMenuItems and build their items with these helpers.
 */
using Common.Contract.Logger;
using Common.Extension;
using Presentation.ViewModel.Menu;
using System;
using Presentation.Contract.Icon;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.Menu
{
    public abstract class BaseMenuItemsProvider : IMenuItemsProvider
    {
        private readonly ILogger _logger;
        private readonly Func<string, IFontBasedIcon, ReadOnlyObservableCollection<MenuItemViewModel>, Func<MenuItemViewModel, Task>, MenuItemViewModel> _menuItemViewModelFactory;

        public BaseMenuItemsProvider(
            ILogger logger,
            Func<string, IFontBasedIcon, ReadOnlyObservableCollection<MenuItemViewModel>, Func<MenuItemViewModel, Task>, MenuItemViewModel> menuItemViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            menuItemViewModelFactory.AssertNotNull(nameof(menuItemViewModelFactory));

            _logger = logger;
            _menuItemViewModelFactory = menuItemViewModelFactory;
        }

        protected ILogger Logger => _logger;

        public abstract IObservable<System.Collections.Generic.IEnumerable<MenuItemViewModel>> GetMenuItems();

        protected MenuItemViewModel CreateMenuItem(
            string title, 
            IFontBasedIcon icon, 
            Action<MenuItemViewModel> onClickHandler, 
            ReadOnlyObservableCollection<MenuItemViewModel> subItems = null)
        {
            // Adapts a synchronous handler to the Task-returning overload; a null handler is
            // tolerated, and the wrapper then just returns an already completed task.
            return CreateMenuItem(title, icon, (vm) =>
            {
                onClickHandler?.Invoke(vm);
                return Task.CompletedTask;
            }, subItems);
        }

        protected MenuItemViewModel CreateMenuItem(
            string title, 
            IFontBasedIcon icon, 
            Func<MenuItemViewModel, Task> onClickHandler, 
            ReadOnlyObservableCollection<MenuItemViewModel> subItems = null)
        {
            // The factory takes sub-items before the handler, the reverse of this method's
            // parameters, so the order is swapped here; subItems stays null unless a caller
            // supplies it.
            return _menuItemViewModelFactory(title, icon, subItems, onClickHandler);
        }
    }
}
