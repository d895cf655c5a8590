/*
 * Read-only text field metadata has no members of its own beyond the computable base.
 */
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class ReadOnlyTextIssueFieldHistoryMetaData : BaseComputatableIssueFieldHistoryMetaData,
        IReadOnlyTextIssueFieldHistoryMetaData
    {
    }
}
