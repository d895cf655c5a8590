namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Template metadata of a team list field.
    /// </summary>
    public interface ITeamListFieldTemplateMetaData : IIssueFieldTemplateMetaData
    {
    }
}
