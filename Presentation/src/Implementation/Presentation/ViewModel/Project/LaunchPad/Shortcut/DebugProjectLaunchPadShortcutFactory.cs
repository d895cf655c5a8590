/*
 * Builds the launch pad shortcut that opens the debug page, but only when the debug page feature
 * flag is on. With the flag off it returns an observable holding one empty list. With the flag on
 * it returns one static shortcut whose command logs a user event and pushes a new debug view model
 * onto the navigation stack.
 */
using System;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Contract.Provider;
using Presentation.Icon;
using Presentation.ViewModel.Debug;
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Shortcut
{
    /// <summary>
    /// Describes a shortcut item factory towards <see cref="DebugViewModel"/>.
    /// </summary>
    public class DebugProjectLaunchPadShortcutFactory : BaseFeatureFlagConditionnedProjectLaunchPadShortcutFactory
    {
        /// <summary>
        /// Kept as a factory and not as an instance, so a new DebugViewModel can be made on each
        /// navigation.
        /// </summary>
        private readonly Func<DebugViewModel> _debugViewModelFactory;

        public DebugProjectLaunchPadShortcutFactory(
            IEventTracker eventTracker,
            INavigationService navigationService,
            Func<string, IFontBasedIcon, ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit>, ShortcutItemViewModel> shortcutItemViewModelFactory,
            IFeatureFlagProvider featureFlagProvider,
            Func<DebugViewModel> debugViewModelFactory
        ) : base(eventTracker, navigationService, shortcutItemViewModelFactory, featureFlagProvider)
        {
            debugViewModelFactory.AssertNotNull(nameof(debugViewModelFactory));

            _debugViewModelFactory = debugViewModelFactory;
        }

        /// <inheritdoc />
        public override IObservable<System.Collections.Generic.IEnumerable<ShortcutItemViewModel>> CreateObservableShortcuts(global::Business.Contract.Model.User.IUser user, global::Business.Contract.Model.Project.IProject project, IObservable<bool> observationCanBeSuspended = null)
        {
            // The flag is read once, when the observable is built. Turning it on later does not
            // add the shortcut until the shortcuts are created again.
            if (!FeatureFlagProvider.DebugPageEnabled)
            {
                // An observable of an empty list, not a never-ending or empty stream, so
                // subscribers still receive a value.
                return CreateNoItemObservable();
            }

            // The title comes from the resource strings at creation time. When the culture
            // changes, a wrapping provider has to call this again to get the new language.
            return CreateStaticShortcut(
                Resources.i18n.Strings.ProjectLaunchPadShortcutItemDebugTitle,
                FontAwesomeHelper.FromCode(
                    "fas fa-wrench", true
                ),
                ReactiveCommand.CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Open Debug");
                    // The view model factory itself is passed, so the navigation service decides
                    // when to create the debug page.
                    return NavigationService.PushToNavigationStackAsync(_debugViewModelFactory, true);
                })
            );
        }
    }
}
