namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of the process client id field.
    /// </summary>
    public interface IProcessClientIdFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
    }
}
