/*
 * Removes the image resource owned by an issue field history entry along with the entry. It uses
 * the injected resource remover and passes the same removal type on.
 */
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Resource;
using Realms;

namespace Data.RealmDatabase.Remover.Issue
{
    /// <summary>
    /// Removes a <see cref="RealmIssueFieldHistory"/> with what it owns.
    /// </summary>
    public class RealmIssueFieldHistoryRemover : RealmObjectRemover<RealmIssueFieldHistory>
    {
        private readonly IRealmObjectRemover<RealmResource> _resourceRemover;

        public RealmIssueFieldHistoryRemover(IRealmObjectRemover<RealmResource> resourceRemover)
        {
            _resourceRemover = resourceRemover;
        }

        protected override void RemoveOwned(Realm realm, RealmIssueFieldHistory record, RemovalType removalType)
        {
            // When FieldHistoryImage is null there is nothing owned to remove, and the resource
            // remover is skipped.
            if (record.FieldHistoryImage != null)
            {
                _resourceRemover.Remove(realm, record.FieldHistoryImage, removalType);
            }
        }
    }
}
