/*
 * Embedded Realm value for one header slot of a process display, stored inside its parent and with
 * no key of its own.
 */
using Realms;

namespace Data.RealmDatabase.Model.Process
{
    public class RealmEmbeddedProcessHeaderDisplayFieldTemplate : EmbeddedObject, IRealmEntity
    {
        public string Id { get; set; }

        public string Attributes { get; set; }

        public string FieldType { get; set; }
    }
}
