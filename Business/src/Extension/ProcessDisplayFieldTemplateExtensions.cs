/*
 * Copies a synced display field template DTO into an embedded Realm header field template; there
 * are no links to resolve, only Id, Attributes and FieldType.
 */
namespace Business.Extension
{
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Process;

    internal static class ProcessDisplayFieldTemplateExtensions
    {
        public static RealmEmbeddedProcessHeaderDisplayFieldTemplate ToDB(
            this SyncProcessDisplayFieldTemplateDTO processDisplayFieldTemplateDTO)
        {
            // The assertion runs before any field is read. ProcessDisplayTemplateExtensions
            // reaches this method once for each of its four header field templates.
            processDisplayFieldTemplateDTO.AssertNotNull(nameof(processDisplayFieldTemplateDTO));

            return new RealmEmbeddedProcessHeaderDisplayFieldTemplate()
            {
                Id = processDisplayFieldTemplateDTO.Id,
                Attributes = processDisplayFieldTemplateDTO.Attributes,
                FieldType = processDisplayFieldTemplateDTO.FieldType,
            };
        }
    }
}
