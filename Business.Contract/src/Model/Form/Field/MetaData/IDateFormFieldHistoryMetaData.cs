using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a date value.
    /// </summary>
    public interface IDateFormFieldHistoryMetaData : IComputableFormFieldHistoryMetaData, IDateFieldHistoryMetaData
    {
    }
}
