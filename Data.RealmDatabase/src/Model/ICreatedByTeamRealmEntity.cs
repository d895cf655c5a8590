using Data.RealmDatabase.Model.Team;

namespace Data.RealmDatabase.Model
{
    /// <summary>
    /// A stored object that keeps the team it was created for.
    /// </summary>
    public interface ICreatedByTeamRealmEntity : IRealmEntity
    {
        string CreatedByTeamId { get; set; }

        RealmTeam CreatedByTeam { get; set; }
    }
}
