/*
 * Embedded Realm value for one display field. It lives inside its owning display template and is
 * deleted with it, so Id is a plain value and not a key.
 */
using Realms;

namespace Data.RealmDatabase.Model.Issue
{
    public class RealmEmbeddedIssueDisplayFieldTemplate : EmbeddedObject, IRealmEntity
    {
        public string Id { get; set; }

        public string Attributes { get; set; }

        public string FieldType { get; set; }

        public int Sort { get; set; }
    }
}
