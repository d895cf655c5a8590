namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Template metadata of a pass / fail / n.a. field.
    /// </summary>
    public interface IPassFailNaFieldTemplateMetaData : IIssueFieldTemplateMetaData
    {
    }
}
