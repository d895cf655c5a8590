/*
 * Empty field metadata has no members of its own; it only inherits the computable base.
 */
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class EmptyIssueFieldHistoryMetaData : BaseComputatableIssueFieldHistoryMetaData,
        IEmptyIssueFieldHistoryMetaData
    {
    }
}
