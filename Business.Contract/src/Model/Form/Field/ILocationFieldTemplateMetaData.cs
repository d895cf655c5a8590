namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of a location field.
    /// </summary>
    public interface ILocationFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
    }
}
