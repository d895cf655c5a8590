using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a date and time value.
    /// </summary>
    public interface IDateTimeIssueFieldHistoryMetaData : IComputableIssueFieldHistoryMetaData, IDateTimeFieldHistoryMetaData
    {
    }
}
