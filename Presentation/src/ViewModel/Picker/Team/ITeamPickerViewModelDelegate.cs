/*
 * Supplies a team picker with observable lists of team options and user options.
 */
using System;
using System.Collections.Generic;
using Presentation.ViewModel.Picker.User;

namespace Presentation.ViewModel.Picker.Team
{
    public interface ITeamPickerViewModelDelegate
    {
        IObservable<IEnumerable<TeamOptionViewModel>> ObserveTeams();

        IObservable<IEnumerable<UserOptionViewModel>> ObserveUsers();
    }
}
