using Data.RealmDatabase.Model.Team;

namespace Data.RealmDatabase.Remover.Team
{
    /// <summary>
    /// Removes a <see cref="RealmTeamUser"/>.
    /// </summary>
    public class RealmTeamUserRemover : RealmObjectRemover<RealmTeamUser>
    {
    }
}
