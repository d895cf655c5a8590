/*
 * Decimal field history metadata adds nothing beyond the inherited ComputationInfo and
 * DataInputInfo.
 */
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class DecimalFormFieldHistoryMetaData : BaseComputatableFormFieldHistoryMetaData, IDecimalFormFieldHistoryMetaData
    {
    }
}
