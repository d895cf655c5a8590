using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a read-only time value.
    /// </summary>
    public interface IReadOnlyTimeIssueFieldHistoryMetaData : IComputableIssueFieldHistoryMetaData, ITimeFieldHistoryMetaData
    {
    }
}
