/*
 * Supplies the sign-out entry for the side menu, present in every emission and rebuilt each time
 * the current culture changes so its title follows the language. Selecting it records a user event
 * and returns the sign-out service's task.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Icon;
using Presentation.ViewModel.Menu;
using System.Collections.Generic;
using System.Reactive.Linq;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.SignOut;
using Presentation.Resources.i18n;
using ApplicationService.Contract.Navigation;
using System.Threading.Tasks;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Menu
{
    public class SignoutMenuItemsProvider : BaseWithBasicDependenciesMenuItemsProvider
    {
        private readonly ISignOutService _signOutService;

        public SignoutMenuItemsProvider(
           ILogger logger,
           Func<string, IFontBasedIcon, ReadOnlyObservableCollection<MenuItemViewModel>, Func<MenuItemViewModel, Task>, MenuItemViewModel> menuItemViewModelFactory,
           IMasterDetailNavigationService navigationService,
           IProjectManager projectManager,
           ICultureManager cultureManager,
           IFeatureFlagProvider featureFlagProvider,
           IEventTracker eventTracker,
           ISignOutService signOutService) : base(logger, menuItemViewModelFactory, navigationService, projectManager, cultureManager, featureFlagProvider, eventTracker)
        {
            signOutService.AssertNotNull(nameof(signOutService));

            _signOutService = signOutService;
        }

        public override IObservable<IEnumerable<MenuItemViewModel>> GetMenuItems()
        {
            // The culture value is ignored; each change only re-runs GenerateMenuItems, producing
            // a new menu item whose title is read again from Strings.
            return CultureManager
                .WhenAnyValue(m => m.CurrentCulture)
                .Select(_ => GenerateMenuItems());
        }

        private IEnumerable<MenuItemViewModel> GenerateMenuItems()
        {
            // A single-element array, so this provider never yields an empty sequence.
            return new[]
            {
                CreateMenuItem(
                    Strings.MenuItemSignOutTitle,
                    FontAwesomeHelper.FromCode("fas fa-sign-out-alt", true),
                    (vm) =>
                    {
                        EventTracker.UserEvent("Sign out");
                        // The sign-out task is returned directly as the item's action result, so
                        // whoever invokes the action can await the whole sign-out.
                        return _signOutService.SignOutAsync();
                    })
            };
        }
    }
}
