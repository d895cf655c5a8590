using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a read-only date and time value.
    /// </summary>
    public interface IReadOnlyDateTimeFormFieldHistoryMetaData : IComputableFormFieldHistoryMetaData, IDateTimeFieldHistoryMetaData
    {
    }
}
