using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of the created-date value, with the date it holds.
    /// </summary>
    public interface ICreatedDateFormFieldHistoryMetaData : IFormFieldHistoryMetaData, IDateTimeFieldHistoryMetaData
    {
    }
}
