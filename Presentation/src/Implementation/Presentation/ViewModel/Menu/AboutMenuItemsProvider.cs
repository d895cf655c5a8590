/*
 * Builds the localized About menu: one top-level entry whose child opens the credits list as a
 * modal, rebuilt whenever the current culture changes. GetMenuItems maps each culture value to
 * GenerateMenuItems, which creates the parent and its child through the base CreateMenuItem
 * overloads. Each click records a user event through the shared EventTracker before any
 * navigation.
 */
using Common.Contract.Logger;
using Common.Extension;
using System.Linq;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.Manager;
using Presentation.ViewModel.Menu;
using Presentation.Contract.Icon;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Presentation.Resources.i18n;
using Presentation.Contract.Provider;
using Presentation.Icon;
using Presentation.ViewModel.About.Credit;
using Presentation.Contract.EventTracking;

namespace Presentation.Implementation.Presentation.ViewModel.Menu
{
    public class AboutMenuItemsProvider 
        : BaseWithBasicDependenciesMenuItemsProvider
    {
        /// <summary>
        /// Passed as-is to PresentModalAsync, which receives the factory rather than a built view
        /// model.
        /// </summary>
        private readonly Func<CreditListViewModel> _creditListViewModelFactory;


        public AboutMenuItemsProvider(
            ILogger logger, 
            Func<string, IFontBasedIcon, ReadOnlyObservableCollection<MenuItemViewModel>, Func<MenuItemViewModel, Task>, MenuItemViewModel> menuItemViewModelFactory,
            IMasterDetailNavigationService navigationService, 
            IProjectManager projectManager,
            ICultureManager cultureManager,
            IFeatureFlagProvider featureFlagProvider,
            IEventTracker eventTracker,
            Func<CreditListViewModel> creditListViewModelFactory) : base(logger, menuItemViewModelFactory, navigationService, projectManager, cultureManager, featureFlagProvider, eventTracker)
        {
            creditListViewModelFactory.AssertNotNull(nameof(creditListViewModelFactory));

            _creditListViewModelFactory = creditListViewModelFactory;
        }

        public override IObservable<IEnumerable<MenuItemViewModel>> GetMenuItems()
        {
            // WhenAnyValue emits the current culture on subscription and again on each change, so
            // subscribers get an initial menu and then a new one, with titles read again from the
            // resources, after every switch.
            return this.CultureManager.WhenAnyValue(m => m.CurrentCulture)
                .Select(_ => GenerateMenuItems());
        }

        private IEnumerable<MenuItemViewModel> GenerateMenuItems()
        {
            var items = new ObservableCollection<MenuItemViewModel>();
            var title = Strings.MenuItemAboutTitle;
            // The parent is created before its children exist; the read-only wrapper views the
            // same items collection, so the child added below still appears in aboutMenu's
            // sub-items.
            var aboutMenu = CreateMenuItem(title, FontAwesomeHelper.FromCode("fas fa-info-circle", true), _ =>
            {
                EventTracker.UserEvent("Show/Hide Tools");
            }, subItems: new ReadOnlyObservableCollection<MenuItemViewModel>(items));

            items.Add(CreateCreditListMenuItem());

            // The parent is returned only when it has at least one child; otherwise the sequence
            // is empty.
            return items.Any() ? new List<MenuItemViewModel> { aboutMenu } : Enumerable.Empty<MenuItemViewModel>();
        }
        private MenuItemViewModel CreateCreditListMenuItem()
        {
            return CreateMenuItem(Strings.MenuItemAcknowledgmentsTitle, FontAwesomeHelper.FromCode("fas fa-list-alt", true), (_) =>
            {
                EventTracker.UserEvent("Show credits");
                return MasterDetailNavigationService.PresentModalAsync(_creditListViewModelFactory, true);
            });
        }
    }
}
