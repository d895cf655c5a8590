/*
 * Adapts a team profile into a picker option, exposing its Id as the option Id and its Title as
 * the option Text, and exposing the wrapped profile to the same assembly.
 */
using Business.Contract.Model.Team;
using Common.Extension;

namespace Presentation.ViewModel.Picker.Team
{
    public class TeamProfileOptionViewModel : BaseOptionViewModel
    {
        private readonly ITeamProfile _teamProfile;

        public TeamProfileOptionViewModel(ITeamProfile teamProfile)
        {
            teamProfile.AssertNotNull(nameof(teamProfile));

            this._teamProfile = teamProfile;
        }

        public override string Id => _teamProfile.Id;

        public override string Text => _teamProfile.Title;

        internal ITeamProfile TeamProfile => _teamProfile;
    }
}
