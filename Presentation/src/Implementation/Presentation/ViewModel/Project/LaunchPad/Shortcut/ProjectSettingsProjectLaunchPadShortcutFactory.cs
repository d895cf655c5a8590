/*
 * Supplies a fixed launch-pad shortcut that opens the project settings screen. Its command records
 * a tracking event and pushes the settings view model onto the navigation stack. The result is the
 * same for every user, project and suspension signal.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Settings;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Reactive;
using Common.Extension;
using ApplicationService.Contract.Navigation;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Shortcut
{
    public class ProjectSettingsProjectLaunchPadShortcutFactory : BaseProjectLaunchPadShortcutFactory
    {
        /// <summary>
        /// The factory is kept as a delegate, so no SettingsViewModel is created until navigation
        /// uses it.
        /// </summary>
        private readonly Func<SettingsViewModel> _projectSettingsViewModelFactory;

        public ProjectSettingsProjectLaunchPadShortcutFactory(IEventTracker eventTracker, INavigationService navigationService, Func<string, IFontBasedIcon, ReactiveCommand<Unit, Unit>, ShortcutItemViewModel> shortcutItemViewModelFactory, Func<SettingsViewModel> projectSettingsViewModelFactory) : base(eventTracker, navigationService, shortcutItemViewModelFactory)
        {
            projectSettingsViewModelFactory.AssertNotNull(nameof(projectSettingsViewModelFactory));
            _projectSettingsViewModelFactory = projectSettingsViewModelFactory;
        }

        public override IObservable<IEnumerable<ShortcutItemViewModel>> CreateObservableShortcuts(IUser user, IProject project, IObservable<bool> observationCanBeSuspended = null)
        {
            // The icon comes from MaterialIconsHelper, unlike the sibling shortcuts, which use
            // MaterialDesignIconsHelper.
            return CreateStaticShortcut(Strings.ProjectLaunchPadShortcutItemSettingsTitle, MaterialIconsHelper.FromCode("settings"),
                ReactiveCommand.CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Open Project's Settings");
                    // The delegate is passed, not invoked, so the navigation service decides when
                    // to build the view model. Returning the push task keeps the command executing
                    // until navigation completes.
                    return NavigationService.PushToNavigationStackAsync(_projectSettingsViewModelFactory);
                }));
        }
    }
}
