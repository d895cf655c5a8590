/*
 * Orders team options for a picker: the user's selected team first, then the other teams the user
 * belongs to, then all remaining teams, with each group sorted by name.
 */
using Presentation.ViewModel.Picker.Team;
using Common.Extension;
using System;
using System.Collections.Generic;
using System.Linq;
using Presentation.ViewModel.Picker.User;
using Presentation.Contract.Manager;
using Presentation.Contract.Sorter;

namespace Presentation.Implementation.Presentation.ViewModel.Picker.Team
{
    public class TeamOptionPickerSorter : ISorter<TeamOptionViewModel>
    {
        private readonly IUserManager _userManager;

        public TeamOptionPickerSorter(IUserManager userManager)
        {
            userManager.AssertNotNull(nameof(userManager));

            _userManager = userManager;
        }

        public IEnumerable<TeamOptionViewModel> Sort(IEnumerable<TeamOptionViewModel> values)
        {
            // Membership ids are read once per call, but the ordering below is deferred and reads
            // SelectedTeam only when the result is enumerated.
            var allTeamIds = new HashSet<string>(_userManager.UsersTeams.Select(t => t.Id));

            if (values == null) return null;

            // Example: with Beta selected and the user in Alpha and Beta, the options Gamma, Alpha
            // and Beta rank 2, 1 and 0 and come out as Beta, Alpha, Gamma.
            return values.OrderBy(
                t =>
                {
                    var teamId = t.Team?.Id;

                    if (teamId == _userManager?.SelectedTeam?.Id)
                    {
                        return 0;
                    }

                    if (allTeamIds.Contains(teamId))
                    {
                        return 1;
                    }

                    return 2;
                })
                .ThenBy(u => u.Team?.Name);
        }
    }
}
