using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a time value.
    /// </summary>
    public interface ITimeFormFieldHistoryMetaData : IComputableFormFieldHistoryMetaData, ITimeFieldHistoryMetaData
    {
    }
}
