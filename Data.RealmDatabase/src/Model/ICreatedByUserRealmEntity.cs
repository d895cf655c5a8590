using Data.RealmDatabase.Model.User;

namespace Data.RealmDatabase.Model
{
    /// <summary>
    /// A stored object that keeps the user who created it.
    /// </summary>
    public interface ICreatedByUserRealmEntity : IRealmEntity
    {
        string CreatedByUserId { get; set; }

        RealmUser CreatedByUser { get; set; }
    }
}
