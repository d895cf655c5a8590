using Realms;

namespace Data.RealmDatabase.Remover
{
    /// <summary>
    /// Removes one kind of stored object with what it owns; called inside a write transaction.
    /// </summary>
    public interface IRealmObjectRemover<in TRealmObject>
        where TRealmObject : IRealmObjectBase
    {
        /// <summary>
        /// Returns whether <paramref name="record"/> was removed.
        /// </summary>
        bool Remove(Realm realm, TRealmObject record, RemovalType removalType = RemovalType.Cascading);
    }
}
