/*
 * Lets the user pick a team through a modal team picker and shows the chosen team's name. The
 * selection is held as a TeamInfo in a nested reactive container. Two subscriptions on that
 * container report each change after the first to the base class's ValueChangedObserver and push
 * the team name, or null, into Team on the main thread scheduler. SelectTeamCommand presents the
 * picker and waits both for its result and for it to close, then writes the outcome back into the
 * container.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.Picker.Team;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor
{
    public class TeamListValueEditorViewModel : ValueEditorViewModel
    {
        private readonly ReactiveCommand<Unit, Unit> _selectTeamCommand;
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly INavigationService _navigationService;
        private readonly Func<TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel> _teamPickerViewModelFactory;
        
        public TeamListValueEditorViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, INavigationService navigationService, Func<TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel> teamPickerViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            teamPickerViewModelFactory.AssertNotNull(nameof(teamPickerViewModelFactory));

            _navigationService = navigationService;
            _teamPickerViewModelFactory = teamPickerViewModelFactory;
            _propertyIsolationContainer = new PropertyIsolationContainer();
            
            // WhenAnyValue emits the current value on subscription, so Skip(1) keeps the initial
            // null from being reported as a user change.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Team)
                .Skip(1)
                .Select(_ => Unit.Default)
                .Subscribe(ValueChangedObserver)
                .DisposeWith(Disposables);
            
            // There is no Skip here, so the initial null flows through: Team starts as null and
            // then follows every later container change.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Team)
                .Select(u => u.HasValue ? u.Value.Name : null)
                .BindTo(this, t => t.Team, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);

            _selectTeamCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                Logger.Debug("Change team command exec");
                // Combining the flags lets the picker offer selection by team, by team profile and
                // by user.
                var viewModel = _teamPickerViewModelFactory(TeamPickerViewModel.TeamPickerOptions.From(
                    selectionMode: TeamPickerViewModel.SelectionMode.ByTeam |
                                   TeamPickerViewModel.SelectionMode.ByTeamProfile |
                                   TeamPickerViewModel.SelectionMode.ByUser));
                // The task is created before the modal is shown, because ToTask subscribes at
                // once, so the picker's first action is observed even if it fires while the modal
                // is still opening.
                var action = viewModel.ActionObservable.FirstAsync().ToTask();
                await _navigationService.PresentModalAsync(viewModel);
                var result = await action;
                // State changes only after the picker reports it is no longer shown; if IsShown is
                // already false, the value emitted on subscription satisfies the filter
                // immediately.
                await viewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstOrDefaultAsync();

                // Any action other than Cancel or Set leaves the stored team unchanged.
                if (result.Action == DataInputResultAction.Cancel)
                {
                    _propertyIsolationContainer.Team = null;
                    Team = null;
                }
                else if (result.Action == DataInputResultAction.Set)
                {
                    // Only Id and Name are copied from the picked option into the stored TeamInfo.
                    var team = result.Value.Option;
                    _propertyIsolationContainer.Team = new TeamInfo
                    {
                        Id = team.Id,
                        Name = team.Name
                    }; 
                }
            });
        }

        [Reactive] public string Team { get; private set; }

        public ReactiveCommand<Unit, Unit> SelectTeamCommand => _selectTeamCommand;
        
        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;
        
        /// <summary>
        /// The container stores this as TeamInfo?, where null means no team is selected.
        /// </summary>
        internal struct TeamInfo
        {
            public string Id { get; set; }
            public string Name { get; set; }
        }

        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public TeamInfo? Team { get; set; }
        }
    }
}
