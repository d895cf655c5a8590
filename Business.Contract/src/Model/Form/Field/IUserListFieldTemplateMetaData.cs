namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of a user list field.
    /// </summary>
    public interface IUserListFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
    }
}
