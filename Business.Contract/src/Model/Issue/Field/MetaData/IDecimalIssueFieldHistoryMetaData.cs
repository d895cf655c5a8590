namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a decimal value.
    /// </summary>
    public interface IDecimalIssueFieldHistoryMetaData : IComputableIssueFieldHistoryMetaData
    {
    }
}
