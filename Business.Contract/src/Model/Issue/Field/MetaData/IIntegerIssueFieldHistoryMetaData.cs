namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of an integer value.
    /// </summary>
    public interface IIntegerIssueFieldHistoryMetaData : IComputableIssueFieldHistoryMetaData
    {
    }
}
