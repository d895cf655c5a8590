/*
 * Supplies a Support entry for the side menu whose children open the messenger support chat and
 * the FAQ. The stream rebuilds the entry whenever the culture, the current project or the unread
 * message count changes, and each rebuild creates new menu items. Feature flags decide which
 * children exist, and the parent is returned only when it has at least one child. The chat child
 * carries the unread count as its badge.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ApplicationService.Support.Contract.Service;
using Business.Contract.Model.Project;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Icon;
using Presentation.ViewModel.Menu;
using System.Collections.Generic;
using System.Reactive.Linq;
using Presentation.Contract.NavigationTracking;
using ApplicationService.Contract.Navigation;
using System.Threading.Tasks;
using Presentation.Resources.i18n;
using Presentation.Contract.EventTracking;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Menu
{
    public class SupportMenuItemsProvider : BaseWithBasicDependenciesMenuItemsProvider
    {
        private readonly IMessengerSupportService _messengerSupportService;
        private readonly IFAQSupportService _faqSupportService;
        private readonly INavigationTracker _navigationTracker;

        public SupportMenuItemsProvider(
           ILogger logger,
           Func<string, IFontBasedIcon, ReadOnlyObservableCollection<MenuItemViewModel>, Func<MenuItemViewModel, Task>, MenuItemViewModel> menuItemViewModelFactory,
           IMasterDetailNavigationService navigationService,
           IProjectManager projectManager,
           ICultureManager cultureManager,
           IFeatureFlagProvider featureFlagProvider,
           IEventTracker eventTracker,
           IMessengerSupportService messengerSupportService,
           IFAQSupportService faqSupportService,
           INavigationTracker navigationTracker) : base(logger, menuItemViewModelFactory, navigationService, projectManager, cultureManager, featureFlagProvider, eventTracker)
        {
            messengerSupportService.AssertNotNull(nameof(messengerSupportService));
            faqSupportService.AssertNotNull(nameof(faqSupportService));
            navigationTracker.AssertNotNull(nameof(navigationTracker));

            _messengerSupportService = messengerSupportService;
            _faqSupportService = faqSupportService;
            _navigationTracker = navigationTracker;
        }

        public override IObservable<IEnumerable<MenuItemViewModel>> GetMenuItems()
        {
            // Nothing is emitted until culture, project and the unread message count have each
            // produced a value. The culture value is discarded; a change to it only causes titles
            // to be read again from Strings.
            return CultureManager
                .WhenAnyValue(m => m.CurrentCulture)
                .CombineLatest(
                    ProjectManager.WhenAnyValue(m => m.CurrentProject),
                    _messengerSupportService.UnreadMessageCount,
                    (culture, project, messageCount) =>
                        new
                        {
                            project,
                            messageCount
                        })
                .Select(x => GenerateMenuItems(x.project, x.messageCount));
        }

        private IEnumerable<MenuItemViewModel> GenerateMenuItems(IProject project, int messageCount)
        {
            // With the messenger flag off, no Support entry is returned at all, whatever the FAQ
            // flag says.
            if (!FeatureFlagProvider.MessengerSupportServiceEnabled)
            {
                return Enumerable.Empty<MenuItemViewModel>();
            }

            // The parent receives a read-only wrapper over this collection, so children added
            // below appear in its child list.
            var childMenuItems = new ObservableCollection<MenuItemViewModel>();
            // The parent's own action does nothing; it serves as a container for the child items.
            var mainMenuItem = CreateMenuItem(
                Strings.MenuItemSupportTitle,
                FontAwesomeHelper.FromCode("fas fa-question-circle", true),
                (_) => { },
                new ReadOnlyObservableCollection<MenuItemViewModel>(childMenuItems));

            if (FeatureFlagProvider.MessengerSupportServiceEnabled)
            {
                childMenuItems.Add(CreateSupportChatMenuItem(messageCount));
            }

            if (FeatureFlagProvider.FAQSupportServiceEnabled)
            {
                childMenuItems.Add(CreateSupportFAQMenuItem());
            }

            // An empty child collection yields an empty sequence instead of a parent with nothing
            // under it.
            if (childMenuItems.Any())
            {
                return new[]
                {
                    mainMenuItem
                };
            }

            return Enumerable.Empty<MenuItemViewModel>();
        }

        private MenuItemViewModel CreateSupportChatMenuItem(int messageCount)
        {
            var menuItem = CreateMenuItem(
                Strings.MenuItemSupportChatTitle,
                MaterialIconsHelper.FromCode("forum", true),
                async (vm) =>
                {
                    EventTracker.UserEvent("Show support chat");
                    // Records the page name before closing the side menu and opening the chat.
                    _navigationTracker.Track("SupportPage");
                    await MasterDetailNavigationService.SetIsMasterPresentedAsync(false);
                    await _messengerSupportService.DisplayAsync();
                });

            // A count of 0 is stored as null rather than 0; for example, 3 unread messages give a
            // badge of 3, while 0 leaves BadgeCount null.
            menuItem.BadgeCount = messageCount != 0 ? messageCount : (int?)null;

            return menuItem;
        }

        private MenuItemViewModel CreateSupportFAQMenuItem()
        {
            return CreateMenuItem(
                Strings.MenuItemSupportFAQTitle,
                MaterialIconsHelper.FromCode("quiz", true),
                async (vm) =>
                {
                    // Same sequence as the chat item: record the event and page, close the side
                    // menu, then display the FAQ.
                    EventTracker.UserEvent("Show support faq");
                    _navigationTracker.Track("FAQPage");
                    await MasterDetailNavigationService.SetIsMasterPresentedAsync(false);
                    await _faqSupportService.DisplayAsync();
                });
        }
    }
}
