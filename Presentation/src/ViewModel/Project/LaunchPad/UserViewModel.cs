/*
 * Extends the user summary with a team picker and an entry for account settings. The user's teams
 * are loaded lazily into a source list the first time anything reads it. That list decides whether
 * team selection is enabled (more than one team), which buttons the picker shows, and whether
 * CurrentTeam is empty or follows the user manager's selected team. Picking a team hands it to the
 * user manager, while opening settings presents the account-settings modal through the navigation
 * service.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.User;
using Business.Contract.Service.User;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Manager;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Account;
using Presentation.ViewModel.User;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Team;

namespace Presentation.ViewModel.Project.LaunchPad
{
    public class UserViewModel : UserSummaryViewModel
    {
        private readonly IUserService _userService;
        private readonly IUserManager _userManager;
        private readonly IDialogService _dialogService;
        private readonly INavigationService _navigationService;
        private readonly Func<UserAccountSettingsViewModel> _userAccountSettingsViewModelFactory;

        private readonly ReactiveCommand<Unit, Unit> _selectTeamCommand;
        private readonly ReactiveCommand<Unit, Unit> _openUsersSettingsCommand;

        /// <summary>
        /// Created on the first Value access, which may come from activation, the canSelectTeam
        /// subscription or a command run. Lazy's default thread-safe mode runs the factory once, so
        /// the teams are fetched only once per view model.
        /// </summary>
        private readonly Lazy<IObservableList<ITeam>> _lazyTeamObservableList;

        public UserViewModel(ILogger logger,
                             ISchedulerProvider schedulerProvider,
                             IEventTracker eventTracker,
                             IErrorTracker errorTracker,
                             IUserService userService,
                             IUser user,
                             IUserManager userManager,
                             IDialogService dialogService,
                             INavigationService navigationService,
                             Func<UserAccountSettingsViewModel> userAccountSettingsViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker, user)
        {
            userService.AssertNotNull(nameof(userService));
            user.AssertNotNull(nameof(user));
            userManager.AssertNotNull(nameof(userManager));
            dialogService.AssertNotNull(nameof(dialogService));
            navigationService.AssertNotNull(nameof(navigationService));
            userAccountSettingsViewModelFactory.AssertNotNull(nameof(userAccountSettingsViewModelFactory));

            _userService = userService;
            _userManager = userManager;
            _dialogService = dialogService;
            _navigationService = navigationService;
            _userAccountSettingsViewModelFactory = userAccountSettingsViewModelFactory;

            // The modal is presented from the factory itself, not from a created instance, and the
            // task returned by PresentModalAsync becomes the command's task.
            _openUsersSettingsCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Open user's settings");
                return _navigationService.PresentModalAsync(_userAccountSettingsViewModelFactory);
            }).HandleException(this);

            _lazyTeamObservableList = new Lazy<IObservableList<ITeam>>(() =>
            {
                var list = new SourceList<ITeam>();

                // Fire-and-forget load: the list stays empty until the task completes, and a
                // failed load leaves it empty.
                _userService.GetUserTeamsAsync(User)
                            .ToObservable()
                            .Subscribe(teams => list.Edit(l =>
                            {
                                // Clear and AddRange inside one Edit publish a single change set,
                                // so observers never see a half-replaced list.
                                l.Clear();
                                l.AddRange(teams);
                            }),
                            _ => { });

                return list;
            });

            // Selection is allowed only with more than one team: with zero or one team this yields
            // false, and with two teams it yields true.
            var canSelectTeam = this.DeferObservableSubscriptionToFirstActivation(() => _lazyTeamObservableList
                                                                                       .Value
                                                                                       .Connect()
                                                                                       .ToCollection()
                                                                                       .Select(c => c.Count > 1),
                                                                                  false,
                                                                                  SchedulerProvider.MainThreadScheduler);

            _selectTeamCommand = ReactiveCommand.CreateFromTask(async () =>
                                {
                                    EventTracker.UserEvent("Changing user's team");

                                    // Buttons come from the lazily loaded list, one per team with
                                    // the team id as button id, sorted by team name; for teams
                                    // named B and A the picker lists A, then B.
                                    var buttons = _lazyTeamObservableList.Value.Items
                                                                         .Select(t => new DialogButton(t.Id)
                                                                         {
                                                                             Style = DialogButton.DialogButtonStyle.Normal,
                                                                             Title = t.Name
                                                                         })
                                                                         .OrderBy(b => b.Title).ToList();

                                    var result = await _dialogService.ShowAsync(new DialogConfiguration.Builder
                                    {
                                        Title = Strings.UserProfilePickATeamDialogTitle,
                                        IsDismissable = true,
                                        Message = Strings.UserProfilePickATeamDialogMessage,
                                        Buttons = buttons,
                                        Type = DialogConfiguration.DialogType.OptionPicker
                                    }.Build());

                                    // A null result or no clicked button leaves the current team
                                    // unchanged.
                                    var clickedButton = result?.ButtonClicked;

                                    if (clickedButton != null)
                                    {
                                        // The id is matched against the user manager's UsersTeams,
                                        // not against the list the buttons came from, so an id
                                        // absent there is ignored.
                                        var team = _userManager.UsersTeams.FirstOrDefault(t => t.Id == clickedButton.Id);

                                        if (team != null)
                                        {
                                            await _userManager.SetCurrentUserTeamAsync(team);
                                        }
                                    }
                                },
                                canSelectTeam).HandleException(this);
        }

        /// <summary>
        /// Set only by the binding in WhenActivated. It is empty when the user has no teams,
        /// otherwise the selected team's name, or null when no team is selected.
        /// </summary>
        [Reactive]
        public string CurrentTeam { get; private set; }

        public ReactiveCommand<Unit, Unit> SelectTeamCommand => _selectTeamCommand;

        public ReactiveCommand<Unit, Unit> OpenUsersSettingsCommand => _openUsersSettingsCommand;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Reading Value here starts the team load if nothing has done so yet. ToCollection
            // re-emits the whole list on each change, and each emission chooses the inner
            // observable that feeds CurrentTeam.
            _lazyTeamObservableList.Value.Connect()
                              .ToCollection()
                              .Select(teams =>
                              {
                                  // With no teams, CurrentTeam becomes an empty string regardless
                                  // of the user manager's selected team.
                                  if (teams == null || !teams.Any())
                                  {
                                      return Observable.Return(string.Empty);
                                  }

                                  // Switch keeps only the latest inner observable, so when the
                                  // list changes the previous SelectedTeam subscription is
                                  // dropped. For example, teams load and SelectedTeam is Alpha, so
                                  // CurrentTeam becomes Alpha; if the list is then cleared,
                                  // CurrentTeam becomes an empty string.
                                  return _userManager.WhenAnyValue(m => m.SelectedTeam)
                                                     .Select(t => t?.Name);
                              })
                              .Switch()
                              .ObserveOn(SchedulerProvider.MainThreadScheduler)
                              .BindTo(this, t => t.CurrentTeam)
                              .DisposeWith(disposables);
        }
    }
}
