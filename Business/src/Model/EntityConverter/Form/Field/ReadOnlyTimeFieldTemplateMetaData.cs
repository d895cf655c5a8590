using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    /// <summary>
    /// Defines the <see cref="ReadOnlyTimeFieldTemplateMetaData" />
    /// </summary>
    internal class ReadOnlyTimeFieldTemplateMetaData : TimeFieldTemplateMetaData, IReadOnlyTimeFieldTemplateMetaData
    {
    }
}
