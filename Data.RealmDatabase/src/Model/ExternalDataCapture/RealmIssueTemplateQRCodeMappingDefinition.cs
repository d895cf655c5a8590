/*
 * Empty Realm object type with no properties, key or interfaces.
 */
using Realms;

namespace Data.RealmDatabase.Model.ExternalDataCapture
{
    public class RealmIssueTemplateQRCodeMappingDefinition : RealmObject
    {
    }
}
