namespace Data.RealmDatabase.Model
{
    /// <summary>
    /// A stored object identified by its id.
    /// </summary>
    public interface IRealmEntity
    {
        string Id { get; }
    }
}
