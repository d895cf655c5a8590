/*
 * Supplies the passcode generator entry for the side menu, present only while a user is logged in
 * and the device is registered. The stream recomputes on every culture, user or registration
 * change, and each result is a fresh array of newly created menu items. Selecting the entry closes
 * the side menu and then opens the passcode generator as a modal.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.User;
using Business.Contract.Service.Authentication;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Icon;
using Presentation.ViewModel.Menu;
using Presentation.ViewModel.Authentication;
using Presentation.Contract.EventTracking;
using System.Collections.Generic;
using Presentation.Resources.i18n;
using ApplicationService.Contract.Navigation;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Menu
{
    public class PasscodeGeneratorMenuItemsProvider : BaseWithBasicDependenciesMenuItemsProvider
    {
        private readonly IUserManager _userManager;
        private readonly IDeviceRegistrationService _deviceRegistrationService;
        /// <summary>
        /// Handed to the navigation service as is, rather than invoked here.
        /// </summary>
        private readonly Func<PasscodeGeneratorViewModel> _passcodeGeneratorViewModelFactory;

        public PasscodeGeneratorMenuItemsProvider(
           ILogger logger,
           Func<string, IFontBasedIcon, ReadOnlyObservableCollection<MenuItemViewModel>, Func<MenuItemViewModel, Task>, MenuItemViewModel> menuItemViewModelFactory,
           IMasterDetailNavigationService navigationService,
           IProjectManager projectManager,
           ICultureManager cultureManager,
           IFeatureFlagProvider featureFlagProvider,
           IEventTracker eventTracker,
           IUserManager userManager,
           IDeviceRegistrationService deviceRegistrationService,
           Func<PasscodeGeneratorViewModel> passcodeGeneratorViewModelFactory) : base(logger, menuItemViewModelFactory, navigationService, projectManager, cultureManager, featureFlagProvider, eventTracker)
        {
            userManager.AssertNotNull(nameof(userManager));
            deviceRegistrationService.AssertNotNull(nameof(deviceRegistrationService));
            passcodeGeneratorViewModelFactory.AssertNotNull(nameof(passcodeGeneratorViewModelFactory));

            _userManager = userManager;
            _deviceRegistrationService = deviceRegistrationService;
            _passcodeGeneratorViewModelFactory = passcodeGeneratorViewModelFactory;
        }

        /// <summary>
        /// CombineLatest emits nothing until all three sources have produced a value, so no items
        /// appear before the first registration check completes. The culture value itself is
        /// discarded; it only triggers a rebuild so titles are read again from Strings. Switch
        /// drops the result of a pending check once the logged-in user changes, and a null user
        /// yields false without calling the registration service.
        /// </summary>
        public override IObservable<IEnumerable<MenuItemViewModel>> GetMenuItems()
        {
            return CultureManager.WhenAnyValue(m => m.CurrentCulture)
                .CombineLatest(
                    _userManager.WhenAnyValue(m => m.LoggedInUser),
                    _userManager.WhenAnyValue(m => m.LoggedInUser)
                        .Select(user => user != null ? _deviceRegistrationService.IsDeviceRegisteredAsync().ToObservable() : Observable.Return(false))
                        .Switch(),
                    (culture, user, isDeviceRegistered) =>
                        new
                        {
                            user,
                            isDeviceRegistered
                        })
                .Select(x => GenerateMenuItems(x.user, x.isDeviceRegistered));
        }

        private IEnumerable<MenuItemViewModel> GenerateMenuItems(IUser user, bool isDeviceRegistered)
        {
            // Either condition missing gives an empty sequence, so this provider contributes no
            // item to the menu.
            if (user == null || !isDeviceRegistered)
            {
                return Enumerable.Empty<MenuItemViewModel>();
            }

            return new[]
            {
                CreateMenuItem(
                    Strings.MenuItemPasscodeGeneratorTitle,
                    MaterialIconsHelper.FromCode("lock", true),
                    async (vm) =>
                    {
                        // The tap is recorded before any navigation starts.
                        EventTracker.UserEvent("Show passcode generator");
                        // The side menu is dismissed first, and the modal is only requested after
                        // that call completes.
                        await MasterDetailNavigationService.SetIsMasterPresentedAsync(false);
                        await MasterDetailNavigationService.PresentModalAsync(_passcodeGeneratorViewModelFactory, true);
                    })
            };
        }
    }
}
