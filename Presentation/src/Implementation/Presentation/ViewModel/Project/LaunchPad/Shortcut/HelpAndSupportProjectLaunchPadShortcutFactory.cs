/*
 * Supplies a fixed launch-pad shortcut that opens the FAQ support screen. The shortcut is the same
 * whatever the user, project or suspension signal. Its command records a tracking event and then
 * awaits the FAQ service.
 */
using System;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Extension;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using ReactiveUI;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using ApplicationService.Support.Contract.Service;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Shortcut
{
    public class HelpAndSupportProjectLaunchPadShortcutFactory : BaseProjectLaunchPadShortcutFactory
    {
        /// <summary>
        /// Service whose DisplayAsync is awaited each time the shortcut runs.
        /// </summary>
        private readonly IFAQSupportService _faqSupportService;

        public HelpAndSupportProjectLaunchPadShortcutFactory(IEventTracker eventTracker, INavigationService navigationService, Func<string, IFontBasedIcon, ReactiveCommand<Unit, Unit>, ShortcutItemViewModel> shortcutItemViewModelFactory, IFAQSupportService faqSupportService) : base(eventTracker, navigationService, shortcutItemViewModelFactory)
        {
            faqSupportService.AssertNotNull(nameof(faqSupportService));
            _faqSupportService = faqSupportService;
        }

        public override IObservable<IEnumerable<ShortcutItemViewModel>> CreateObservableShortcuts(IUser user, IProject project, IObservable<bool> observationCanBeSuspended = null)
        {
            return CreateStaticShortcut(Strings.ProjectLaunchPadShortcutItemSupportTitle, MaterialDesignIconsHelper.FromCode("mdi-comment-question-outline"), ReactiveCommand.CreateFromTask(async () =>
            {
                // The event is recorded before the display attempt, so it is logged even when
                // display fails.
                EventTracker.UserEvent("Open FAQ");
                try
                {
                    // Exceptions the filter below recognises as authentication failures end the
                    // command quietly. Any other exception escapes the task and surfaces through
                    // the ReactiveCommand's ThrownExceptions.
                    await _faqSupportService.DisplayAsync();
                }
                catch (Exception e) when (e.IsAuthenticationException())
                {
                    // ignore
                }
            }));
        }
    }
}
