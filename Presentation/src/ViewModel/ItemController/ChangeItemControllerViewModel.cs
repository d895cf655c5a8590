/*
 * Lets the user choose a new controlling team for an item and save it. The current controller is
 * loaded once, asynchronously, into a private container. The pick command opens a modal team
 * picker, waits for its first action, then waits for it to be hidden before storing the selection.
 * Save is enabled only while the service allows a change and the selected team's Id differs from
 * the current team's. Save calls ChangeControllerAsync and then pops the navigation stack, while
 * Back pops it without saving.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Controller;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.ViewModel.Picker.Team;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;

namespace Presentation.ViewModel.ItemController
{
    public class ChangeItemControllerViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IItemControllerService _itemControllerService;
        /// <summary>
        /// Builds the picker view model from an observable of team options and optional picker
        /// settings.
        /// </summary>
        private readonly Func<IObservable<System.Collections.Generic.IEnumerable<TeamOptionViewModel>>, TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel> _teamPickerViewModelFactory;

        /// <summary>
        /// Holds SelectedTeam and CurrentControllingTeam as reactive properties, whose change
        /// notifications drive ControllingTeam and the save condition.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        [Reactive]
        public string ControllingTeam { get; private set; }

        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        private readonly ReactiveCommand<Unit, Unit> _saveCommand;
        private readonly ReactiveCommand<Unit, Unit> _pickControllingTeamCommand;

        public ReactiveCommand<Unit, Unit> PickControllingTeamCommand => _pickControllingTeamCommand;
        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;
        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        public ChangeItemControllerViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, INavigationService navigationService, IItemControllerService itemControllerService, Func<IObservable<System.Collections.Generic.IEnumerable<TeamOptionViewModel>>, TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel> teamPickerViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            itemControllerService.AssertNotNull(nameof(itemControllerService));
            teamPickerViewModelFactory.AssertNotNull(nameof(teamPickerViewModelFactory));

            _navigationService = navigationService;
            _itemControllerService = itemControllerService;
            _teamPickerViewModelFactory = teamPickerViewModelFactory;

            _propertyIsolationContainer = new PropertyIsolationContainer();

            // Mirrors the selected team's name into ControllingTeam. A null selection gives a null
            // name, so ControllingTeam stays null until a team is picked, even when a current
            // controller exists.
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.SelectedTeam)
                .Select(t => t?.Name)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(
                    this,
                    t => t.ControllingTeam
                )
                .DisposeWith(Disposables);

            // Runs the controller lookup once. A null controller stores a null current team, and
            // then any selected team passes the save check's Id comparison.
            _itemControllerService
                .GetCurrentControllerAsync()
                .ToObservable()
                .Select(c => c?.Team)
                .BindTo(
                    this,
                    t => t._propertyIsolationContainer.CurrentControllingTeam
                )
                .DisposeWith(Disposables);

            _pickControllingTeamCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Pick a team");

                    // The picker's options follow the service's possible controlling teams, each
                    // wrapped in a TeamOptionViewModel, and it allows selection by team, team
                    // profile or user.
                    var vm = _teamPickerViewModelFactory(
                        _itemControllerService
                            .ObservePossibleControllingTeams()
                            .Select(teams => teams.Select(t => new TeamOptionViewModel(t)).ToList()),
                        TeamPickerViewModel
                            .TeamPickerOptions
                            .From(
                                true,
                                true,
                                TeamPickerViewModel.SelectionMode.ByTeam |
                                TeamPickerViewModel.SelectionMode.ByTeamProfile |
                                TeamPickerViewModel.SelectionMode.ByUser
                            )
                    );

                    // Subscribes to the first action before the modal is presented, so an action
                    // emitted while presenting is not missed.
                    var pickTask = vm
                        .ActionObservable
                        .FirstAsync()
                        .ToTask();

                    await _navigationService
                        .PresentModalAsync(
                            vm,
                            true
                        )
                        .ConfigureAwait(true);

                    var pickResult = await pickTask.ConfigureAwait(true);

                    // Waits until the picker reports IsShown as false, so the selection is applied
                    // only after the modal has closed.
                    await vm
                        .WhenAnyValue(x => x.IsShown)
                        .Where(x => !x)
                        .FirstOrDefaultAsync()
                        .GetAwaiter();

                    // Cancel clears the selection, which disables Save. Set stores the chosen
                    // option, or null if the result has no value. Any other action leaves the
                    // selection unchanged.
                    switch (pickResult.Action)
                    {
                        case ApplicationService.Contract.DataInput.DataInputResultAction.Cancel:
                            _propertyIsolationContainer.SelectedTeam = null;
                            break;
                        case ApplicationService.Contract.DataInput.DataInputResultAction.Set:
                            _propertyIsolationContainer.SelectedTeam = pickResult.Value?.Option;
                            break;
                        default:
                            break;
                    }
                })
                .HandleException(this);

            // Example: with the current team's Id at 5, selecting Id 5 gives false and selecting
            // Id 7 gives true if CanChangeController is true. The current team is read only when
            // SelectedTeam changes, so a lookup finishing later does not recompute this.
            var canSaveAndNotSelectedCurrentItemController = itemControllerService
                .CanChangeController
                .CombineLatest(
                    _propertyIsolationContainer
                        .WhenAnyValue(x => x.SelectedTeam)
                        .Select(t => t != null && t.Id != _propertyIsolationContainer.CurrentControllingTeam?.Id),
                    (canChange, teamSelected) =>
                    {
                        return canChange && teamSelected;
                    }
                );

            // The can-execute signal is observed on the main thread before it reaches the command.
            _saveCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Save");

                    // If ChangeControllerAsync throws, the pop never runs and the exception goes
                    // to HandleException.
                    await _itemControllerService.ChangeControllerAsync(_propertyIsolationContainer.SelectedTeam).ConfigureAwait(true);

                    await _navigationService.PopNavigationStackAsync(deferredViewModelDispose: false).ConfigureAwait(true);
                }, canSaveAndNotSelectedCurrentItemController.ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this);

            // Leaves the screen without calling the service, so any selection is discarded.
            _backCommand = ReactiveCommand
                .CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Back");

                    return _navigationService.PopNavigationStackAsync(deferredViewModelDispose: false);
                })
                .HandleException(this);
        }

        /// <summary>
        /// Private reactive holder for the selected and current teams, observed through
        /// WhenAnyValue by the view model.
        /// </summary>
        private class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public Business.Contract.Model.Team.ITeam? SelectedTeam { get; set; }

            [Reactive]
            public Business.Contract.Model.Team.ITeam? CurrentControllingTeam { get; set; }
        }
    }
}
