using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    /// <summary>
    /// Defines the <see cref="ReadOnlyDateTimeFieldTemplateMetaData" />
    /// </summary>
    internal class ReadOnlyDateTimeFieldTemplateMetaData : DateTimeFieldTemplateMetaData, IReadOnlyDateTimeFieldTemplateMetaData
    {
    }
}
