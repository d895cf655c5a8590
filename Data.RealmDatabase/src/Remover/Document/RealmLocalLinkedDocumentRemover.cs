/*
 * Extends the generic remover for local linked documents. The RemoveOwned override passes the
 * document's resource to the resource remover with the same realm and removal type, and does
 * nothing more.
 */
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Resource;
using Realms;

namespace Data.RealmDatabase.Remover.Document
{
    /// <summary>
    /// Removes a <see cref="RealmLocalLinkedDocument"/> with what it owns.
    /// </summary>
    public class RealmLocalLinkedDocumentRemover : RealmObjectRemover<RealmLocalLinkedDocument>
    {
        private readonly IRealmObjectRemover<RealmResource> _resourceRemover;

        public RealmLocalLinkedDocumentRemover(IRealmObjectRemover<RealmResource> resourceRemover)
        {
            _resourceRemover = resourceRemover;
        }

        protected override void RemoveOwned(Realm realm, RealmLocalLinkedDocument record, RemovalType removalType)
        {
            // A document without a resource owns nothing, so nothing further is removed.
            if (record.DocumentResource != null)
            {
                _resourceRemover.Remove(realm, record.DocumentResource, removalType);
            }
        }
    }
}
