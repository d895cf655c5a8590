namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of a drawing field.
    /// </summary>
    public interface IDrawingFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
    }
}
