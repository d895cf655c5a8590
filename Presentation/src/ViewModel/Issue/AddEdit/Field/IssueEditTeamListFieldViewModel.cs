/*
 * Backs an issue field whose value is a team, letting the user pick one through a modal team
 * picker and turning the choice into field history. The picked team lives in a small reactive
 * container; changes to it raise `ValueChanged` and, while the view model is active, refresh the
 * displayed `Team` name and `HasValue`. History flows both ways: a stored entry only restores the
 * display string, while saving serializes the selected team with metadata built from the current
 * data input info.
 */
using System;
using System.Linq;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Team;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using Common.Reactive.Extensions;
using Presentation.ViewModel.Picker.Team;

namespace Presentation.ViewModel.Issue.AddEdit.Field {
    public class IssueEditTeamListFieldViewModel : BaseIssueEditFieldViewModel {
        
        /// <summary>
        /// Holds the picked team apart from the display string, so `Team` can be filled from
        /// history while `SelectedTeam` stays null.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer {
            [Reactive] public ITeam SelectedTeam { get; set; }

        }
        
        private readonly ReactiveCommand<Unit, Unit> _changeTeamCommand;
        private readonly INavigationService _navigationService;
        private readonly Func<TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel> _teamPickerViewModelFactory;

        [Reactive]
        public string Team { get; private set; }

        public ReactiveCommand<Unit, Unit> ChangeTeamCommand => _changeTeamCommand;

        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        /// <summary>
        /// `Skip(1)` drops the value `WhenAnyValue` emits on subscription, so only later selections
        /// count as a change.
        /// </summary>
        protected override IObservable<Unit> ValueChanged => this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedTeam).Skip(1)
            .Select(_ => Unit.Default);
        
        public IssueEditTeamListFieldViewModel(
            ILogger logger, 
            ISchedulerProvider schedulerProvider, 
            IEventTracker eventTracker, 
            IErrorTracker errorTracker, 
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate, 
            IIssueFieldTemplateHelper issueFieldTemplateHelper, 
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory, 
            IIssueFieldTemplate issueFieldTemplate,
            INavigationService navigationService,
            Func<TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel> teamPickerViewModelFactory
            ) : base(logger, schedulerProvider, eventTracker, errorTracker, issueEditFieldViewModelDelegate, issueFieldTemplateHelper, issueFieldHistoryMetaDataFactory, issueFieldTemplate) {
            navigationService.AssertNotNull(nameof(navigationService));
            teamPickerViewModelFactory.AssertNotNull(nameof(teamPickerViewModelFactory));
            
            _navigationService = navigationService;
            _teamPickerViewModelFactory = teamPickerViewModelFactory;

            _propertyIsolationContainer = new PropertyIsolationContainer();
            _changeTeamCommand = ReactiveCommand.CreateFromTask(async () => {
                // The picker allows clearing and selection by team, team profile or user, and
                // closes itself once a value is chosen.
                var viewModel = _teamPickerViewModelFactory.Invoke(TeamPickerViewModel.TeamPickerOptions.From(closeWhenValueSelected: true, allowClearAction: true, selectionMode: TeamPickerViewModel.SelectionMode.ByTeam | TeamPickerViewModel.SelectionMode.ByTeamProfile | TeamPickerViewModel.SelectionMode.ByUser));
                // Subscribes to the picker's first action before presenting it, so an action
                // emitted while the modal is open is still captured.
                var result = viewModel.ActionObservable.FirstAsync().ToTask();
                
                await _navigationService.PresentModalAsync(viewModel, autoDisposeViewModel: true);
                // Waits until the picker reports it is no longer shown before reading the captured
                // action.
                await viewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstOrDefaultAsync();

                var dataInputResult = await result;
                // Both values are cleared here because the activation binding ignores null teams
                // and would leave the old name displayed.
                if (dataInputResult.Action == DataInputResultAction.Clear) {
                    _propertyIsolationContainer.SelectedTeam = null;
                    Team = null;
                }
                else if (dataInputResult.Action == DataInputResultAction.Set) {
                    _propertyIsolationContainer.SelectedTeam = dataInputResult.Value.Option;
                }
            }, this.WhenAnyValue(x => x.IsEditable));
        }

        protected override void WhenActivated(CompositeDisposable disposables) {
            base.WhenActivated(disposables);
            
            this.WhenAnyValue(x => x.Team)
                .Select(t => !string.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);
            
            // Null teams are filtered out, so clearing must reset `Team` directly; the name is
            // assigned on the main-thread scheduler.
            this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedTeam)
                .Where(team => team != null)
                .Select(team => team?.Name)
                .BindTo(this, t => t.Team, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Decides whether a history entry should be written; `GenerateIssueFieldHistoryInfo`
        /// depends on it.
        /// </summary>
        internal override bool CanGenerateIssueFieldHistoryInfo() {
            var (rawValue, team, metaData) = ExtractFieldValue();
            // A name is shown but nothing was picked, as after `SetValueFromHistory`, so there is
            // no team to serialize. For example, history text "A" with `SelectedTeam` null yields
            // false.
            if (team == null && !string.IsNullOrEmpty(Team)) {
                return false;
            }
            
            // Saving is skipped only when both the raw value and the metadata equal the latest
            // history entry.
            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, rawValue)) {
                if (AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData, metaData)) {
                    // Exact Same History - Do not save
                    return false;
                }
            }

            return true;
        }

        protected override bool SetValueFromHistory(IIssueFieldHistory? issueFieldHistory) {
            if (issueFieldHistory == null) {
                return false;
            }

            // Only the display string is restored; `SelectedTeam` stays as it was.
            Team = issueFieldHistory.RawValue;
            return true;
        }

        internal override IIssueFieldHistoryInfo? GenerateIssueFieldHistoryInfo() {
            var (rawValue, _, metaData) = ExtractFieldValue();
            if (!CanGenerateIssueFieldHistoryInfo()) {
                return null;
            }

            // A cleared field writes an empty entry only when earlier history exists; with no
            // history there is nothing to clear, so null is returned.
            if (string.IsNullOrEmpty(rawValue)) {
                if (IsolationContainer.LatestFieldHistory == null) {
                    return null;
                }
                return GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }
            return new StringBasedIssueFieldHistoryInfo(IssueFieldTemplate, rawValue, metaData);
        }

        /// <summary>
        /// Serializes the selected team, which may be null, and builds team-list metadata from it
        /// and the current data input info.
        /// </summary>
        private (String? rawValue, ITeam? team, ITeamListIssueFieldHistoryMetaData metaData) ExtractFieldValue() {
            var team = _propertyIsolationContainer.SelectedTeam;
            var rawValue = IssueFieldTemplateHelper.SerializeFieldHistoryValue(IssueFieldTemplate, team);
            var metaData = IssueFieldHistoryMetaDataFactory.CreateTeamListIssueFieldHistoryMetaData(team,
                IsolationContainer.DataInputInfo);
            return (rawValue, team, metaData);
        }
    }
}
