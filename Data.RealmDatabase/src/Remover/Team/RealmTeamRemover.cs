/*
 * Removes a team's user links and tags along with the team. Each kind goes through its own
 * injected remover and is removed with the team's removal type.
 */
using Data.RealmDatabase.Model.Team;
using Realms;

namespace Data.RealmDatabase.Remover.Team
{
    /// <summary>
    /// Removes a <see cref="RealmTeam"/> with what it owns.
    /// </summary>
    public class RealmTeamRemover : RealmObjectRemover<RealmTeam>
    {
        private readonly IRealmObjectRemover<RealmTeamUser> _teamUserRemover;
        private readonly IRealmObjectRemover<RealmTeamTag> _teamTagRemover;

        public RealmTeamRemover(IRealmObjectRemover<RealmTeamUser> teamUserRemover, IRealmObjectRemover<RealmTeamTag> teamTagRemover)
        {
            _teamUserRemover = teamUserRemover;
            _teamTagRemover = teamTagRemover;
        }

        /// <summary>
        /// Each filter compares the child's Team to this record, so links and tags of other teams
        /// are left in place.
        /// </summary>
        protected override void RemoveOwned(Realm realm, RealmTeam record, RemovalType removalType)
        {
            RemoveOwned(realm, _teamUserRemover, u => u.Team == record, removalType);
            RemoveOwned(realm, _teamTagRemover, t => t.Team == record, removalType);
        }
    }
}
