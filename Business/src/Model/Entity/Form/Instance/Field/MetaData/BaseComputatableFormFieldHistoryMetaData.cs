/*
 * Abstract base for history metadata of field kinds that can be computed, adding a settable
 * ComputationInfo to the inherited DataInputInfo.
 */
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal abstract class BaseComputatableFormFieldHistoryMetaData : BaseFormFieldHistoryMetaData, IComputableFormFieldHistoryMetaData
    {
        /// <inheritdoc />
        public Contract.Model.Common.Field.History.MetaData.IComputationInfo ComputationInfo { get; set; }
    }
}
