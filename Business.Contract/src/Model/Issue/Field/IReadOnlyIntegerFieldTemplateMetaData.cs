namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Template metadata of a read-only integer field, with its bounds.
    /// </summary>
    public interface IReadOnlyIntegerFieldTemplateMetaData : IIssueFieldTemplateMetaData
    {
        int? Max { get; }
        int? Min { get; }
    }
}
