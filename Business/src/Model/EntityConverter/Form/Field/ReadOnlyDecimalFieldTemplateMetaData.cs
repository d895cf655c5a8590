using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    /// <summary>
    /// Defines the <see cref="ReadOnlyDecimalFieldTemplateMetaData" />
    /// </summary>
    internal class ReadOnlyDecimalFieldTemplateMetaData : DecimalFieldTemplateMetaData, IReadOnlyDecimalFieldTemplateMetaData
    {
    }
}
