/*
 * Simple launch-pad shortcut whose title, icon and command are set once in the constructor, with
 * no null checks on any of them; the properties have no setters, so they never change afterwards.
 */
using System.Reactive;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;
using Presentation.Extension;
using ReactiveUI;

namespace Presentation.ViewModel.Project.LaunchPad.Shortcut
{
    public class ShortcutItemViewModel : ActivableBaseViewModel
    {
        public ShortcutItemViewModel(ILogger logger,
                                     ISchedulerProvider schedulerProvider,
                                     IEventTracker eventTracker,
                                     IErrorTracker errorTracker,
                                     string title,
                                     IFontBasedIcon icon,
                                     ReactiveCommand<Unit, Unit> shortcutCommand) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            Title = title;
            Icon = icon;
            ShortcutCommand = shortcutCommand;
            
            // The null-conditional call lets a shortcut be built without a command.
            ShortcutCommand?.HandleException(this);
        }

        public string Title { get; }

        public IFontBasedIcon Icon { get; }

        public ReactiveCommand<Unit, Unit> ShortcutCommand { get; }
    }
}
