namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Template metadata of the created-by-user field.
    /// </summary>
    public interface ICreatedByFieldTemplateMetaData : IIssueFieldTemplateMetaData
    {
    }
}
