/*
 * Empty Realm object type with no properties, key or interfaces.
 */
using Realms;

namespace Data.RealmDatabase.Model.Document
{
    public class RealmFormDocument : RealmObject
    {
    }
}
