/*
 * Adds to the base menu provider the services most providers need: navigation, project, culture,
 * feature flags and event tracking. The constructor checks each one with AssertNotNull after the
 * base constructor has checked the logger and factory, then stores them. Subclasses read them
 * through protected getters; AboutMenuItemsProvider, for example, uses CultureManager,
 * EventTracker and MasterDetailNavigationService.
 */
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Contract.Manager;
using Presentation.ViewModel.Menu;
using System;
using System.Threading.Tasks;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.ViewModel.Menu
{
    public abstract class BaseWithBasicDependenciesMenuItemsProvider : BaseMenuItemsProvider
    {
        private readonly IMasterDetailNavigationService _navigationService;
        private readonly IProjectManager _projectManager;
        private readonly ICultureManager _cultureManager;
        private readonly IFeatureFlagProvider _featureFlagProvider;
        private readonly IEventTracker _eventTracker;

        /// <summary>
        /// The first two parameters go straight to the base constructor, and derived constructors
        /// such as AboutMenuItemsProvider forward all seven in this order.
        /// </summary>
        protected BaseWithBasicDependenciesMenuItemsProvider(
            ILogger logger,
            Func<string, IFontBasedIcon, System.Collections.ObjectModel.ReadOnlyObservableCollection<MenuItemViewModel>, Func<MenuItemViewModel, Task>, MenuItemViewModel> menuItemViewModelFactory,
            IMasterDetailNavigationService navigationService,
            IProjectManager projectManager,
            ICultureManager cultureManager,
            IFeatureFlagProvider featureFlagProvider,
            IEventTracker eventTracker) : base(logger, menuItemViewModelFactory)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            projectManager.AssertNotNull(nameof(projectManager));
            cultureManager.AssertNotNull(nameof(cultureManager));
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            eventTracker.AssertNotNull(nameof(eventTracker));

            _navigationService = navigationService;
            _projectManager = projectManager;
            _cultureManager = cultureManager;
            _featureFlagProvider = featureFlagProvider;
            _eventTracker = eventTracker;
        }

        /// <summary>
        /// Getter-only properties over readonly fields, so subclasses can use these services but
        /// cannot replace them after construction.
        /// </summary>
        protected IMasterDetailNavigationService MasterDetailNavigationService => _navigationService;
        protected IProjectManager ProjectManager => _projectManager;
        protected ICultureManager CultureManager => _cultureManager;
        protected IFeatureFlagProvider FeatureFlagProvider => _featureFlagProvider;
        protected IEventTracker EventTracker => _eventTracker;
    }
}
