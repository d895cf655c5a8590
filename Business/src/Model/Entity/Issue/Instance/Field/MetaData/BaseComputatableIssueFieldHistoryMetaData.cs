/*
 * Adds a settable ComputationInfo to the shared field-history metadata, as the base for field
 * kinds that implement IComputableIssueFieldHistoryMetaData.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal abstract class BaseComputatableIssueFieldHistoryMetaData : BaseIssueFieldHistoryMetaData,
        IComputableIssueFieldHistoryMetaData
    {
        public IComputationInfo ComputationInfo { get; set; }
    }
}
