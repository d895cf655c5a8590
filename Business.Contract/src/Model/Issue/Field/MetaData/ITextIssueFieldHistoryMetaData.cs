namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a text value.
    /// </summary>
    public interface ITextIssueFieldHistoryMetaData : IComputableIssueFieldHistoryMetaData
    {
    }
}
