namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of an image field.
    /// </summary>
    public interface IImageFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
    }
}
