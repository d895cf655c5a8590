/*
 * When a bundle is removed, the RemoveOwned override hands the inherited RemoveOwned helper the
 * document bundle remover, the filter b.Bundle == record and the same removal type. The
 * RealmDocumentBundle records linked to this bundle are handled along with it.
 */
using Data.RealmDatabase.Model.Bundle;
using Realms;

namespace Data.RealmDatabase.Remover.Bundle
{
    /// <summary>
    /// Removes a <see cref="RealmBundle"/> with what it owns.
    /// </summary>
    public class RealmBundleRemover : RealmObjectRemover<RealmBundle>
    {
        private readonly IRealmObjectRemover<RealmDocumentBundle> _documentBundleRemover;

        public RealmBundleRemover(IRealmObjectRemover<RealmDocumentBundle> documentBundleRemover)
        {
            _documentBundleRemover = documentBundleRemover;
        }

        protected override void RemoveOwned(Realm realm, RealmBundle record, RemovalType removalType)
        {
            RemoveOwned(realm, _documentBundleRemover, b => b.Bundle == record, removalType);
        }
    }
}
