/*
 * Removes the tags of a process profile together with the profile. The filter passed to the
 * inherited helper keeps only tags whose ProcessProfile is this record, and the profile's removal
 * type is handed on unchanged.
 */
using Data.RealmDatabase.Model.Process;
using Realms;

namespace Data.RealmDatabase.Remover.Process
{
    /// <summary>
    /// Removes a <see cref="RealmProcessProfile"/> with what it owns.
    /// </summary>
    public class RealmProcessProfileRemover : RealmObjectRemover<RealmProcessProfile>
    {
        private readonly IRealmObjectRemover<RealmProcessProfileTag> _processProfileTagRemover;

        public RealmProcessProfileRemover(IRealmObjectRemover<RealmProcessProfileTag> processProfileTagRemover)
        {
            _processProfileTagRemover = processProfileTagRemover;
        }

        protected override void RemoveOwned(Realm realm, RealmProcessProfile record, RemovalType removalType)
        {
            RemoveOwned(realm, _processProfileTagRemover, t => t.ProcessProfile == record, removalType);
        }
    }
}
