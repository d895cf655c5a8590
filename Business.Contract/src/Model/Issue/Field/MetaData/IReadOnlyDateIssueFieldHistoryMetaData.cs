using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a read-only date value.
    /// </summary>
    public interface IReadOnlyDateIssueFieldHistoryMetaData : IComputableIssueFieldHistoryMetaData, IDateFieldHistoryMetaData
    {
    }
}
