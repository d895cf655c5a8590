/*
 * Empty field history metadata adds no members beyond the computable base.
 */
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class EmptyFormFieldHistoryMetaData : BaseComputatableFormFieldHistoryMetaData, IEmptyFormFieldHistoryMetaData
    {
    }
}
