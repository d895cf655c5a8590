namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a checkbox value.
    /// </summary>
    public interface ICheckboxIssueFieldHistoryMetaData : IIssueFieldHistoryMetaData
    {
    }
}
