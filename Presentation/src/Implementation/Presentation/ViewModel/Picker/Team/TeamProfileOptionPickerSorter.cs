/*
 * Orders team profile options: the profile of the user's selected team first, then the profiles of
 * any of the user's teams, then the rest, with each group sorted by title.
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
    public class TeamProfileOptionPickerSorter : ISorter<TeamProfileOptionViewModel>
    {
        private readonly IUserManager _userManager;

        public TeamProfileOptionPickerSorter(IUserManager userManager)
        {
            userManager.AssertNotNull(nameof(userManager));

            _userManager = userManager;
        }

        public IEnumerable<TeamProfileOptionViewModel> Sort(IEnumerable<TeamProfileOptionViewModel> values)
        {
            // Collects the profile ids of all the user's teams; if several teams share a profile,
            // that profile appears once in the set.
            var allTeamProfileIds = new HashSet<string>(_userManager.UsersTeams.Select(t => t.TeamProfile.Id));

            if (values == null) return null;

            // Example: if the selected team uses profile P1 and another of the user's teams uses
            // P2, the options P3, P2 and P1 rank 2, 1 and 0 and are returned as P1, P2, P3.
            return values.OrderBy(
                t =>
                {
                    var teamProfileId = t.TeamProfile?.Id;

                    if (teamProfileId == _userManager?.SelectedTeam?.TeamProfile?.Id)
                    {
                        return 0;
                    }

                    if (allTeamProfileIds.Contains(teamProfileId))
                    {
                        return 1;
                    }

                    return 2;
                })
                .ThenBy(u => u.TeamProfile.Title);
        }
    }
}
