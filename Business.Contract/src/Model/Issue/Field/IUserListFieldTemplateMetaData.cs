namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Template metadata of a user list field.
    /// </summary>
    public interface IUserListFieldTemplateMetaData : IIssueFieldTemplateMetaData
    {
    }
}
