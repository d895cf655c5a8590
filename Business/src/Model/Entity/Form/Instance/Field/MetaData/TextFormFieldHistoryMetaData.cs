using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    /// <summary>
    /// A specialization of the <see cref="BaseComputatableFormFieldHistoryMetaData"/> for the <see cref="ITextFormFieldHistoryMetaData"/>.
    /// </summary>
    internal class TextFormFieldHistoryMetaData : BaseComputatableFormFieldHistoryMetaData, ITextFormFieldHistoryMetaData
    {
    }
}
