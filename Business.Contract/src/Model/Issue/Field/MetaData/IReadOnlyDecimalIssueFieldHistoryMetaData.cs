namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a read-only decimal value.
    /// </summary>
    public interface IReadOnlyDecimalIssueFieldHistoryMetaData : IComputableIssueFieldHistoryMetaData
    {
    }
}
