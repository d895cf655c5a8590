/*
 * Extends the generic remover for documents. The RemoveOwned override first sends the
 * RealmDocumentBundle records whose Document is this record through the document bundle remover,
 * using the inherited filter helper. It then passes the document's resource, when there is one, to
 * the resource remover. Both steps reuse the realm and the removal type they were given.
 */
using Data.RealmDatabase.Model.Bundle;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Resource;
using Realms;

namespace Data.RealmDatabase.Remover.Document
{
    /// <summary>
    /// Removes a <see cref="RealmDocument"/> with what it owns.
    /// </summary>
    public class RealmDocumentRemover : RealmObjectRemover<RealmDocument>
    {
        private readonly IRealmObjectRemover<RealmDocumentBundle> _documentBundleRemover;
        private readonly IRealmObjectRemover<RealmResource> _resourceRemover;

        public RealmDocumentRemover(IRealmObjectRemover<RealmDocumentBundle> documentBundleRemover, IRealmObjectRemover<RealmResource> resourceRemover)
        {
            _documentBundleRemover = documentBundleRemover;
            _resourceRemover = resourceRemover;
        }

        protected override void RemoveOwned(Realm realm, RealmDocument record, RemovalType removalType)
        {
            RemoveOwned(realm, _documentBundleRemover, b => b.Document == record, removalType);
            // DocumentResource may be null; the check keeps a null from reaching the resource
            // remover.
            if (record.DocumentResource != null)
            {
                _resourceRemover.Remove(realm, record.DocumentResource, removalType);
            }
        }
    }
}
