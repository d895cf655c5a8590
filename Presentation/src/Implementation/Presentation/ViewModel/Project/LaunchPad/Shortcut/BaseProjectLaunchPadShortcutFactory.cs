using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Shortcut
{
    /// <summary>
    /// Describes a ProjectLaunchPadShortcutItemFactory that facilitates creating shortcut out
    /// of a shortcut ViewModel factory for type <see cref="ShortcutItemViewModel"/>.
    /// This allows for minimal dependencies requirements for those item factories.
    /// </summary>
    public abstract class BaseProjectLaunchPadShortcutFactory : IItemFactory<ShortcutItemViewModel>
    {
        private readonly IEventTracker _eventTracker;

        private readonly INavigationService _navigationService;

        private readonly Func<string, IFontBasedIcon, ReactiveCommand<Unit, Unit>, ShortcutItemViewModel>
            _shortcutItemViewModelFactory;

        /// <summary>
        /// Creates a new <see cref="BaseProjectLaunchPadShortcutFactory"/>.
        /// </summary>
        /// <param name="shortcutItemViewModelFactory">A callback to create a new <see cref="ShortcutItemViewModel"/> with:
        /// - a title in the first argument.
        /// - an icon in the second argument.
        /// - a command in the third argument.
        /// </param>
        protected BaseProjectLaunchPadShortcutFactory(
            IEventTracker eventTracker,
            INavigationService navigationService,
            Func<string, IFontBasedIcon, ReactiveCommand<Unit, Unit>, ShortcutItemViewModel>
                shortcutItemViewModelFactory
        )
        {
            eventTracker.AssertNotNull(nameof(eventTracker));
            navigationService.AssertNotNull(nameof(navigationService));
            shortcutItemViewModelFactory.AssertNotNull(nameof(shortcutItemViewModelFactory));

            _eventTracker = eventTracker;
            _navigationService = navigationService;
            _shortcutItemViewModelFactory = shortcutItemViewModelFactory;
        }

        /// <summary>
        /// Subclasses produce the shortcut list; an empty sequence means no tile is shown.
        /// </summary>
        public abstract IObservable<IEnumerable<ShortcutItemViewModel>> CreateObservableShortcuts(
            IUser user,
            IProject project,
            IObservable<bool> observationCanBeSuspended = null
        );

        /// <summary>
        /// Implements the item factory contract by forwarding unchanged to
        /// CreateObservableShortcuts.
        /// </summary>
        public IObservable<IEnumerable<ShortcutItemViewModel>> CreateObservableItems(IUser user, IProject project,
            IObservable<bool> observationCanBeSuspended = null)
        {
            return CreateObservableShortcuts(user, project, observationCanBeSuspended);
        }

        protected IEventTracker EventTracker => _eventTracker;

        protected INavigationService NavigationService => _navigationService;

        /// <summary>
        /// Create a new <see cref="ShortcutItemViewModel"/>.
        /// </summary>
        /// <param name="title">The shortcut title.</param>
        /// <param name="icon">The shortcut icon</param>
        /// <param name="command">The shortcut command</param>
        protected ShortcutItemViewModel CreateShortcut(string title, IFontBasedIcon icon,
            ReactiveCommand<Unit, Unit> command)
        {
            return _shortcutItemViewModelFactory.Invoke(title, icon, command);
        }

        /// <summary>
        /// Create an observable of one static <see cref="ShortcutItemViewModel"/>.
        /// </summary>
        /// <param name="title">The shortcut title.</param>
        /// <param name="icon">The shortcut icon</param>
        /// <param name="command">The shortcut command</param>
        protected IObservable<IEnumerable<ShortcutItemViewModel>> CreateStaticShortcut(string title,
            IFontBasedIcon icon, ReactiveCommand<Unit, Unit> command)
        {
            // Emits a single one-element list and completes, so the tile never updates afterwards.
            return Observable.Return(new[] {CreateShortcut(title, icon, command)});
        }

        /// <summary>
        /// Creates an observable of no <see cref="ShortcutItemViewModel"/>.
        /// </summary>
        protected IObservable<IEnumerable<ShortcutItemViewModel>> CreateNoItemObservable()
        {
            // Emits one empty list and completes, so consumers get a value instead of nothing.
            return Observable.Return(Enumerable.Empty<ShortcutItemViewModel>());
        }
    }
}
