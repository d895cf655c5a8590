/*
 * Supplies menu items as an observable of whole lists, so a new list can be emitted when the menu
 * changes.
 */
namespace Presentation.Implementation.Presentation.ViewModel.Menu
{
    using System;
    using System.Collections.Generic;
    using System.Reactive;

    using global::Presentation.ViewModel.Menu;

    using ReactiveUI;

    public interface IMenuItemsProvider
    {
        IObservable<IEnumerable<MenuItemViewModel>> GetMenuItems();
    }
}
