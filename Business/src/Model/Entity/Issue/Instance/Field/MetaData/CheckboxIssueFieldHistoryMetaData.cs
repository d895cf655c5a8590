/*
 * Checkbox field metadata adds nothing beyond the inherited DataInputInfo.
 */
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class CheckboxIssueFieldHistoryMetaData : BaseIssueFieldHistoryMetaData, ICheckboxIssueFieldHistoryMetaData
    {
    }
}
