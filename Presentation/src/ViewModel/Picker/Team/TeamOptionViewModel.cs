/*
 * Wraps a team as a picker option, using its Id and Name as the option's identifier and display
 * text.
 */
using Business.Contract.Model.Team;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.ViewModel.Picker.Team
{
    public class TeamOptionViewModel : BaseOptionViewModel
    {
        private readonly ITeam _team;

        public TeamOptionViewModel(ITeam team)
        {
            _ = team.AssertNotNull(nameof(team));

            _team = team;
        }

        /// <summary>
        /// Option and Team both return the same wrapped team instance.
        /// </summary>
        internal ITeam Option => _team;

        internal ITeam Team => _team;

        public override string     Id   => _team.Id;

        public override string     Text => _team.Name;
    }
}
