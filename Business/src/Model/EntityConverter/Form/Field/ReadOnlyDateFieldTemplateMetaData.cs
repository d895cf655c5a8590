using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    /// <summary>
    /// Defines the <see cref="ReadOnlyDateFieldTemplateMetaData" />
    /// </summary>
    internal class ReadOnlyDateFieldTemplateMetaData : DateFieldTemplateMetaData, IReadOnlyDateFieldTemplateMetaData
    {
    }
}
