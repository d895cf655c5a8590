/*
 * Pass/fail/N/A field metadata adds no members beyond the inherited DataInputInfo.
 */
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class PassFailNaIssueFieldHistoryMetaData : BaseIssueFieldHistoryMetaData,
        IPassFailNaIssueFieldHistoryMetaData
    {
    }
}
