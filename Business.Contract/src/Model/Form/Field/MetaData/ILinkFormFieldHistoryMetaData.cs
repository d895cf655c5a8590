using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a link value: the linked items and the changes made.
    /// </summary>
    public interface ILinkFormFieldHistoryMetaData : IFormFieldHistoryMetaData, ILinkFieldHistoryMetaData
    {
    }
}
