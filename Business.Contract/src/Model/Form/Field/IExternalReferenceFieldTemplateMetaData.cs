namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of an external reference field.
    /// </summary>
    public interface IExternalReferenceFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
    }
}
