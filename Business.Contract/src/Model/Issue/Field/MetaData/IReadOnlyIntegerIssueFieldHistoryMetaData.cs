namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a read-only integer value.
    /// </summary>
    public interface IReadOnlyIntegerIssueFieldHistoryMetaData : IComputableIssueFieldHistoryMetaData
    {
    }
}
