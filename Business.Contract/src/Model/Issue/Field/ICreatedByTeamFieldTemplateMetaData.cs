namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Template metadata of the created-by-team field.
    /// </summary>
    public interface ICreatedByTeamFieldTemplateMetaData : IIssueFieldTemplateMetaData
    {
    }
}
