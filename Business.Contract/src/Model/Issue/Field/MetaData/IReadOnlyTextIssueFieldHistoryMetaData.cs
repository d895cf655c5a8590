namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a read-only text value.
    /// </summary>
    public interface IReadOnlyTextIssueFieldHistoryMetaData : IComputableIssueFieldHistoryMetaData
    {
    }
}
