/*
 * Merges the item streams of several menu item providers into one observable list for the main
 * side menu, keeping the providers' order. The first GetMenuItems call builds the list and
 * subscribes to all providers, and later calls return that same list. Each provider's items are
 * tagged with its position, combined, throttled and written into a SourceList whose contents are
 * replaced on every update. A provider that fails is reported to the error tracker and contributes
 * no items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.ViewModel.Menu;
using DynamicData;

namespace Presentation.Implementation.Presentation.ViewModel.Menu
{
    public class MainSideMenuItemProvider : IMenuItemProvider, IDisposable
    {
        private readonly IEnumerable<IMenuItemsProvider> _menuItemsProviders;
        private readonly Lazy<IObservableList<MenuItemViewModel>> _lazyMenuItems;
        private readonly IErrorTracker _errorTracker;

        private IDisposable _menuItemDisposable;

        public MainSideMenuItemProvider(IErrorTracker errorTracker, IEnumerable<IMenuItemsProvider> menuItemsProviders)
        {
            errorTracker.AssertNotNull(nameof(errorTracker));

            _errorTracker = errorTracker;
            // Copied to a list so the providers are enumerated once, at construction.
            _menuItemsProviders = menuItemsProviders.ToList();
            // Lazy keeps the subscription from starting until the menu is first read.
            _lazyMenuItems = new Lazy<IObservableList<MenuItemViewModel>>(InitMenuItems);
        }

        public IObservableList<MenuItemViewModel> GetMenuItems()
        {
            return _lazyMenuItems.Value;
        }

        /// <summary>
        /// Ends the subscription to the menu item providers with the scope that made them (the
        /// user's, ended at sign-out), so none of them builds items afterwards.
        /// </summary>
        public void Dispose()
        {
            _menuItemDisposable?.Dispose();
        }

        private IObservableList<MenuItemViewModel> InitMenuItems()
        {
            SourceList<MenuItemViewModel> menuItemSourceList = new SourceList<MenuItemViewModel>();

            _menuItemDisposable = _menuItemsProviders
                .Select((p, i) =>
                {
                    try
                    {
                        // Errors raised inside a provider's stream are tracked and replaced by one
                        // empty emission, so the combined stream keeps running, though that
                        // provider then adds no further items.
                        return p.GetMenuItems()
                            .Select(x => x.Select(item => new GroupedMenuItem { GroupIndex = i, Item = item }).ToList())
                            .Catch((Exception e) =>
                            {
                                _errorTracker.TrackError(e);
                                return Observable.Return(Enumerable.Empty<GroupedMenuItem>());
                            });
                    }
                    catch (Exception e)
                    {
                        // Covers a provider whose GetMenuItems throws before it returns a stream.
                        _errorTracker.TrackError(e);
                        return Observable.Return(Enumerable.Empty<GroupedMenuItem>());
                    }
                })
                .CombineLatest()
                .Throttle(TimeSpan.FromMilliseconds(50))
                .Subscribe(c =>
                {
                    // Clear and AddRange run inside one Edit, so subscribers see one change set
                    // rather than an empty list in between.
                    menuItemSourceList.Edit(l =>
                    {
                        l.Clear();

                        // OrderBy is stable, so items keep their order within a provider: if
                        // provider 0 emits [A, B] and provider 1 emits [C], the list becomes A, B,
                        // C.
                        var menuItems = c
                            .SelectMany(x => x)
                            .OrderBy(x => x.GroupIndex)
                            .Select(x => x.Item);

                        l.AddRange(menuItems);
                    });
                });

            return menuItemSourceList;
        }

        private struct GroupedMenuItem
        {
            public int GroupIndex { get; set; }
            public MenuItemViewModel Item { get; set; }
        }
    }
}
