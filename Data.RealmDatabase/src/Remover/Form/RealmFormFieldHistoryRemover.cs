/*
 * Removes the image resource that a form field history entry owns when that entry is removed. It
 * calls the injected resource remover with the same removal type.
 */
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Resource;
using Realms;

namespace Data.RealmDatabase.Remover.Form
{
    /// <summary>
    /// Removes a <see cref="RealmFormFieldHistory"/> with what it owns.
    /// </summary>
    public class RealmFormFieldHistoryRemover : RealmObjectRemover<RealmFormFieldHistory>
    {
        private readonly IRealmObjectRemover<RealmResource> _resourceRemover;

        public RealmFormFieldHistoryRemover(IRealmObjectRemover<RealmResource> resourceRemover)
        {
            _resourceRemover = resourceRemover;
        }

        protected override void RemoveOwned(Realm realm, RealmFormFieldHistory record, RemovalType removalType)
        {
            // An entry without an image owns nothing, so the resource remover is not called for
            // it.
            if (record.FieldHistoryImage != null)
            {
                _resourceRemover.Remove(realm, record.FieldHistoryImage, removalType);
            }
        }
    }
}
