using Data.RealmDatabase.Model.Team;

namespace Data.RealmDatabase.Remover.Team
{
    /// <summary>
    /// Removes a <see cref="RealmTeamTag"/>.
    /// </summary>
    public class RealmTeamTagRemover : RealmObjectRemover<RealmTeamTag>
    {
    }
}
