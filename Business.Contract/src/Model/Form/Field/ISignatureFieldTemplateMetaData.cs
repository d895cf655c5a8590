namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of a signature field.
    /// </summary>
    public interface ISignatureFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
    }
}
