namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of the created-by-user field.
    /// </summary>
    public interface ICreatedByFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
    }
}
