namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a pass / fail / n.a. value.
    /// </summary>
    public interface IPassFailNaIssueFieldHistoryMetaData : IIssueFieldHistoryMetaData
    {
    }
}
