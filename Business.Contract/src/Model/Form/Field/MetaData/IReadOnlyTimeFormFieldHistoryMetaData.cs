using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a read-only time value.
    /// </summary>
    public interface IReadOnlyTimeFormFieldHistoryMetaData : IComputableFormFieldHistoryMetaData, ITimeFieldHistoryMetaData
    {
    }
}
