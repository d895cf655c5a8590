/*
 * Builds the Tools entry of the menu: a single parent item whose sub-items come from feature
 * flags, the app updater, the enabled feature previews and the available diagnostic scenarios. The
 * whole list is regenerated whenever the current culture changes, so localized titles follow the
 * new language. Most sub-items open their screen as a modal through the master-detail navigation
 * service; the update item instead asks the updater service to check for updates. The two lookups
 * are awaited during generation, so a slow provider delays the menu for that culture.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.ViewModel.Debug;
using Presentation.ViewModel.Menu;
using Presentation.Contract.Service.Application;
using Presentation.Contract.Service.Diagnostic;
using Presentation.ViewModel.Feature;
using Presentation.Icon;
using Presentation.ViewModel.Diagnostic;
using ReactiveUI;
using IcoFontHelper = Presentation.Icon.IcoFontHelper;

namespace Presentation.Implementation.Presentation.ViewModel.Menu
{
    public class ToolsMenuItemsProvider : BaseWithBasicDependenciesMenuItemsProvider
    {
        /// <summary>
        /// View-model factories are kept instead of instances and handed to the navigation service
        /// when a modal is presented.
        /// </summary>
        private readonly Func<DebugViewModel> _debugViewModelFactory;
        private readonly Func<OverrideWebViewConfigurationViewModel> _overrideWebViewConfigurationViewModelFactory;
        private readonly IApplicationUpdaterService _applicationUpdaterService;
        private readonly IFeaturePreviewFlagProvider _featurePreviewFlagProvider;
        private readonly Func<FeaturePreviewListViewModel> _featurePreviewListViewModelFactory;
        private readonly IDiagnosticService _diagnosticService;
        private readonly Func<DiagnosticRunnerViewModel> _diagnosticRunnerViewModelFactory;

        public ToolsMenuItemsProvider(
            ILogger logger,
            Func<string, IFontBasedIcon, ReadOnlyObservableCollection<MenuItemViewModel>?, Func<MenuItemViewModel, Task>?, MenuItemViewModel> menuItemViewModelFactory,
            IMasterDetailNavigationService navigationService, IProjectManager projectManager, 
            ICultureManager cultureManager, 
            global::Presentation.Contract.Provider.IFeatureFlagProvider featureFlagProvider,
            IEventTracker eventTracker,
            Func<DebugViewModel> debugViewModelFactory,
            Func<OverrideWebViewConfigurationViewModel> overrideWebViewConfigurationViewModelFactory,
            IApplicationUpdaterService applicationUpdaterService,
            IFeaturePreviewFlagProvider featurePreviewFlagProvider,
            Func<FeaturePreviewListViewModel> featurePreviewListViewModelFactory,
            IDiagnosticService diagnosticService,
            Func<DiagnosticRunnerViewModel> diagnosticRunnerViewModelFactory) 
            : base(logger, menuItemViewModelFactory, navigationService, projectManager, cultureManager, featureFlagProvider, eventTracker)
        {
            // Only the dependencies added by this provider are checked here; the remaining ones go
            // to the base constructor.
            debugViewModelFactory.AssertNotNull(nameof(debugViewModelFactory));
            overrideWebViewConfigurationViewModelFactory.AssertNotNull(nameof(overrideWebViewConfigurationViewModelFactory));
            applicationUpdaterService.AssertNotNull(nameof(applicationUpdaterService));
            featurePreviewFlagProvider.AssertNotNull(nameof(featurePreviewFlagProvider));
            featurePreviewListViewModelFactory.AssertNotNull(nameof(featurePreviewListViewModelFactory));
            diagnosticService.AssertNotNull(nameof(diagnosticService));
            diagnosticRunnerViewModelFactory.AssertNotNull(nameof(diagnosticRunnerViewModelFactory));

            _debugViewModelFactory = debugViewModelFactory;
            _overrideWebViewConfigurationViewModelFactory = overrideWebViewConfigurationViewModelFactory;
            _applicationUpdaterService = applicationUpdaterService;
            _featurePreviewFlagProvider = featurePreviewFlagProvider;
            _featurePreviewListViewModelFactory = featurePreviewListViewModelFactory;
            _diagnosticService = diagnosticService;
            _diagnosticRunnerViewModelFactory = diagnosticRunnerViewModelFactory;
        }

        public override IObservable<System.Collections.Generic.IEnumerable<MenuItemViewModel>> GetMenuItems()
        {
            // WhenAnyValue emits the current culture on subscription and again on each change, and
            // Switch keeps only the newest generation, so a slower result built for an earlier
            // culture is discarded instead of overwriting the menu.
            return CultureManager
                .WhenAnyValue(m => m.CurrentCulture)
                .Select(_ => GenerateMenuItemsAsync())
                .Switch();
        }

        private async Task<System.Collections.Generic.IEnumerable<MenuItemViewModel>> GenerateMenuItemsAsync()
        {
            // The parent item receives a read-only wrapper around this live collection, so
            // sub-items added after the parent is created still appear as its children.
            var toolsSubItems = new ObservableCollection<MenuItemViewModel>();

            // Selecting the parent only records a tracking event; its children are shown by the
            // menu itself.
            var toolsMenuItem = CreateMenuItem(
                Resources.i18n.Strings.MenuItemToolsTitle,
                FontAwesomeHelper.FromCode("fas fa-tools"),
                (MenuItemViewModel vm) =>
                {
                    // Nothing to do; subitems will appear below
                    EventTracker.UserEvent("Show/Hide Tools");
                },
                new ReadOnlyObservableCollection<MenuItemViewModel>(toolsSubItems));

            // Flags are read at generation time, so a flag change shows up only after the next
            // culture change triggers a rebuild.
            if (FeatureFlagProvider.DebugPageEnabled)
            {
                toolsSubItems.Add(CreateDebugMenuItem());
            }

            if (FeatureFlagProvider.WebViewConfigurationOverridingEnabled)
            {
                toolsSubItems.Add(CreateOverrideWebViewConfigurationItem());
            }

            // App update
            toolsSubItems.Add(CreateCheckForAppUpdateMenuItem());
            
            // Feature preview
            var featurePreviews = await _featurePreviewFlagProvider.GetEnabledFeaturePreviewNamesAsync();
            // "?.Any() == true" treats a null result the same as an empty one, and in both cases
            // the item stays hidden.
            if (featurePreviews?.Any() == true)
            {
                toolsSubItems.Add(CreateFeaturePreviewMenuItem());
            }
            
            // Diagnostic Runner
            var diagnosticScenarios = await _diagnosticService.GetScenariosAsync();
            // The diagnostic runner item is added only when the service reports at least one
            // scenario; null or empty hides it.
            if (diagnosticScenarios?.Any() == true)
            {
                toolsSubItems.Add(CreateDiagnosticRunnerMenuItem());
            }
            
            // The parent is returned only when it has children, so the Tools entry never appears
            // empty.
            if (toolsSubItems.Any())
            {
                return new[] { toolsMenuItem };
            }
            else
            {
                return Enumerable.Empty<MenuItemViewModel>();
            }
        }

        /// <summary>
        /// No modal is involved here: the action returns the updater's check task directly.
        /// </summary>
        private MenuItemViewModel CreateCheckForAppUpdateMenuItem()
        {
            return CreateMenuItem(
                Resources.i18n.Strings.MenuItemCheckForAppUpdateTitle,
                IcoFontHelper.FromCode("icofont-refresh"),
                _ => _applicationUpdaterService.CheckForUpdateAsync());
        }

        private MenuItemViewModel CreateDebugMenuItem()
        {
            // Shown only when DebugPageEnabled was true during generation.
            return CreateMenuItem(Resources.i18n.Strings.MenuItemDebugTitle,
                FontAwesomeHelper.FromCode("fas fa-wrench"),
                (MenuItemViewModel vm) => MasterDetailNavigationService.PresentModalAsync(_debugViewModelFactory));
        }
        
        private MenuItemViewModel CreateOverrideWebViewConfigurationItem()
        {
            // Shares the wrench icon with the debug item; shown only when web-view configuration
            // overriding is enabled.
            return CreateMenuItem(Resources.i18n.Strings.MenuItemOverrideWebViewConfigurationTitle,
                FontAwesomeHelper.FromCode("fas fa-wrench"),
                (MenuItemViewModel vm) => MasterDetailNavigationService.PresentModalAsync(_overrideWebViewConfigurationViewModelFactory));
        }
        
        private MenuItemViewModel CreateFeaturePreviewMenuItem()
        {
            // Appears only when at least one feature preview is enabled.
            return CreateMenuItem(Resources.i18n.Strings.MenuItemFeaturePreviewTitle,
                MaterialIconsHelper.FromCode("science"),
                (MenuItemViewModel vm) => MasterDetailNavigationService.PresentModalAsync(_featurePreviewListViewModelFactory));
        }
        
        private MenuItemViewModel CreateDiagnosticRunnerMenuItem()
        {
            // Appears only when at least one diagnostic scenario is available.
            return CreateMenuItem(Resources.i18n.Strings.MenuItemDiagnosticRunnerTitle,
                FontAwesomeHelper.FromCode("fas fa-stethoscope"),
                _ => MasterDetailNavigationService.PresentModalAsync(_diagnosticRunnerViewModelFactory));
        }
    }
}
