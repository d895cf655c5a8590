using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a time value.
    /// </summary>
    public interface ITimeIssueFieldHistoryMetaData : IComputableIssueFieldHistoryMetaData, ITimeFieldHistoryMetaData
    {
    }
}
