namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Template metadata of a signature field.
    /// </summary>
    public interface ISignatureFieldTemplateMetaData : IIssueFieldTemplateMetaData
    {
    }
}
