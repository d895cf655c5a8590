namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of an entry that clears the value.
    /// </summary>
    public interface IEmptyIssueFieldHistoryMetaData : IComputableIssueFieldHistoryMetaData
    {
    }
}
