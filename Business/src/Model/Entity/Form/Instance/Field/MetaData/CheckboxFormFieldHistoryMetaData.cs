/*
 * Checkbox history metadata adds no members; only its type and interface distinguish it.
 */
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class CheckboxFormFieldHistoryMetaData : BaseFormFieldHistoryMetaData, ICheckboxFormFieldHistoryMetaData
    {
    }
}
