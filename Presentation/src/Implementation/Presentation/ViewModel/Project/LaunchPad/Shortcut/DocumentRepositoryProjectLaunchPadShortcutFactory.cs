/*
 * Builds the launch pad shortcut that opens the document repository. CreateObservableShortcuts
 * hands a localized title, a folder icon and a command to the base class's CreateStaticShortcut.
 * When run, the command records a tracking event and then presents a repository view model
 * modally.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using Business.Contract.Model.Project;
using ReactiveUI;
using Business.Contract.Model.User;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel.DocumentRepository;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Shortcut {

	public class DocumentRepositoryProjectLaunchPadShortcutFactory : BaseProjectLaunchPadShortcutFactory {

		#region Fields

		/// <summary>
		/// Only the factory is stored. It is passed to PresentModalAsync as it is, so no view model
		/// is built in this class.
		/// </summary>
		readonly Func<DocumentRepositoryViewModel> documentRepositoryViewModelFactory;

		#endregion
		#region Constructor

		public DocumentRepositoryProjectLaunchPadShortcutFactory (
			IEventTracker eventTracker,
			INavigationService navigationService,
			Func<string, IFontBasedIcon, ReactiveCommand<Unit, Unit>, ShortcutItemViewModel> shortcutItemViewModelFactory,
			Func<DocumentRepositoryViewModel> documentRepositoryViewModelFactory)
			: base (eventTracker, navigationService, shortcutItemViewModelFactory) {
			this.documentRepositoryViewModelFactory = documentRepositoryViewModelFactory.AssertNotNull (nameof (documentRepositoryViewModelFactory));
		}

		#endregion
		#region Methods

		/// <summary>
		/// The user, project and suspension arguments are not used, so every project gets the same
		/// single shortcut.
		/// </summary>
		public override IObservable<IEnumerable<ShortcutItemViewModel>> CreateObservableShortcuts (
			IUser user,
			IProject project,
			IObservable<bool> observationCanBeSuspended = null) {
			// Because the command is built with CreateFromTask, it awaits the navigation task, and
			// ReactiveCommand blocks re-execution while that task is still running.
			return CreateStaticShortcut (
				Strings.ProjectLaunchPadShortcutItemDocumentRepositoryTitle,
				MaterialDesignIconsHelper.FromCode ("mdi-folder-open"),
				ReactiveCommand.CreateFromTask (
					() => {
						// The event is recorded before navigation starts, so it is logged even if
						// presenting the modal later fails.
						EventTracker.UserEvent ("Open document repository");
						return NavigationService.PresentModalAsync (this.documentRepositoryViewModelFactory);
					}
				)
			);
		}

		#endregion
	}
}
