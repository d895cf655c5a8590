using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a value that may have been computed rather than typed.
    /// </summary>
    public interface IComputableIssueFieldHistoryMetaData : IIssueFieldHistoryMetaData, IComputableFieldHistoryMetaData
    {
    }
}
