/*
 * Read-only date-time template metadata; it keeps every date-time template setting and adds only
 * the read-only interface.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Model.EntityConverter.Issue.Field
{
    internal class ReadOnlyDateTimeFieldTemplateMetaData :
        DateTimeFieldTemplateMetaData,
        IReadOnlyDateTimeFieldTemplateMetaData
    {
    }
}
