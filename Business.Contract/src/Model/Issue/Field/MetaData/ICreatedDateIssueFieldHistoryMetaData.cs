using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of the created-date value, with the date it holds.
    /// </summary>
    public interface ICreatedDateIssueFieldHistoryMetaData : IIssueFieldHistoryMetaData, IDateTimeFieldHistoryMetaData
    {
    }
}
