/*
 * Supplies the shared base for launch pad shortcut factories whose shortcuts depend on feature
 * flags. The constructor checks the flag provider for null before storing it, then hands the other
 * dependencies to the base factory. Subclasses read the flags through a protected property.
 */
using System;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Contract.Provider;
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Shortcut
{
    public abstract class BaseFeatureFlagConditionnedProjectLaunchPadShortcutFactory : BaseProjectLaunchPadShortcutFactory
    {
        private readonly IFeatureFlagProvider _featureFlagProvider;

        protected BaseFeatureFlagConditionnedProjectLaunchPadShortcutFactory(
            IEventTracker eventTracker,
            INavigationService navigationService,
            Func<string, IFontBasedIcon, ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit>, ShortcutItemViewModel>
                shortcutItemViewModelFactory,
            IFeatureFlagProvider featureFlagProvider
        ) : base(eventTracker, navigationService, shortcutItemViewModelFactory)
        {
            // Construction fails here on a null provider, so FeatureFlagProvider never returns
            // null to subclasses.
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));

            _featureFlagProvider = featureFlagProvider;
        }

        /// <summary>
        /// Subclasses read flags each time they build shortcuts, so a flag change only shows up the
        /// next time shortcuts are created.
        /// </summary>
        protected IFeatureFlagProvider FeatureFlagProvider => _featureFlagProvider;
    }
}
