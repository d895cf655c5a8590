using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    /// <summary>
    /// Defines the <see cref="ReadOnlyIntegerFieldTemplateMetaData" />
    /// </summary>
    internal class ReadOnlyIntegerFieldTemplateMetaData : IntegerFieldTemplateMetaData, IReadOnlyIntegerFieldTemplateMetaData
    {
    }
}
