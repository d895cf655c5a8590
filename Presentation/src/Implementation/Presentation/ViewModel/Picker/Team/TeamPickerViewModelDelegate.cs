/*
 * Provides team and user options by loading all teams, and all users with their teams, from the
 * business services and wrapping each in an option view model. Each method issues its fetch when
 * it is called. The resulting observable emits a single list once the task finishes and then
 * completes.
 */
using Business.Contract.Service.Team;
using Business.Contract.Service.User;
using Common.Extension;
using Presentation.ViewModel.Picker.Team;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Presentation.ViewModel.Picker.User;

namespace Presentation.Implementation.Presentation.ViewModel.Picker.Team
{
    public class TeamPickerViewModelDelegate : ITeamPickerViewModelDelegate
    {
        private readonly ITeamService _teamService;
        private readonly IUserService _userService;

        public TeamPickerViewModelDelegate(ITeamService teamService, IUserService userService)
        {
            teamService.AssertNotNull(nameof(teamService));
            userService.AssertNotNull(nameof(userService));

            _teamService = teamService;
            _userService = userService;
        }

        public IObservable<IEnumerable<TeamOptionViewModel>> ObserveTeams()
            => _teamService.GetAllTeamsAsync().ToObservable()
                .Select(teams => teams.Select(u => new TeamOptionViewModel(u)).ToList());

        /// <summary>
        /// Each user option carries the user's teams together with the user.
        /// </summary>
        public IObservable<IEnumerable<UserOptionViewModel>> ObserveUsers()
            => _userService.GetAllUsersWithTeamAsync()
                .ToObservable()
                .Select(aggs => aggs.Select(u => new UserOptionViewModel(u.User, u.Teams)).ToList());
    }
}
