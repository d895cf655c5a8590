/*
 * Removes the tags of a location along with it. RemoveOwned gives the inherited helper the tag
 * remover and a filter on each tag's Location reference, so only this location's tags are touched,
 * with the same removal type.
 */
using Data.RealmDatabase.Model.Location;
using Realms;

namespace Data.RealmDatabase.Remover.Location
{
    /// <summary>
    /// Removes a <see cref="RealmLocation"/> with what it owns.
    /// </summary>
    public class RealmLocationRemover : RealmObjectRemover<RealmLocation>
    {
        private readonly IRealmObjectRemover<RealmLocationTag> _locationTagRemover;

        public RealmLocationRemover(IRealmObjectRemover<RealmLocationTag> locationTagRemover)
        {
            _locationTagRemover = locationTagRemover;
        }

        protected override void RemoveOwned(Realm realm, RealmLocation record, RemovalType removalType)
        {
            RemoveOwned(realm, _locationTagRemover, t => t.Location == record, removalType);
        }
    }
}
