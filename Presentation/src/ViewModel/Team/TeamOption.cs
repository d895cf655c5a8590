/*
 * Wraps a team as a picker option, reading Id and Text from the team on every access rather than
 * copying them, and keeps the team itself reachable internally through Option.
 */
using Presentation.ViewModel.Picker;
using Business.Contract.Model.Team;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.ViewModel.Team
{
    public class TeamOption : ReactiveUI.ReactiveObject, IOptionViewModel
    {
        private readonly Business.Contract.Model.Team.ITeam _team;

        internal TeamOption(Business.Contract.Model.Team.ITeam team)
        {
            _team = team;
        }

        public string Id
        {
            get { return _team.Id; }
        }

        public string Text
        {
            get { return _team.Name; }
        }

        internal Business.Contract.Model.Team.ITeam Option
        {
            get { return _team; }
        }

        public override string ToString()
        {
            // Delegates to the team's own ToString.
            return Option.ToString();
        }
    }
}
