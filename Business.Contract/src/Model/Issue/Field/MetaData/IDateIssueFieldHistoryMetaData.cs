using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a date value.
    /// </summary>
    public interface IDateIssueFieldHistoryMetaData : IComputableIssueFieldHistoryMetaData, IDateFieldHistoryMetaData
    {
    }
}
