/*
 * Base form field history metadata; every derived variant inherits the data input info.
 */
namespace Business.Contract.Model.Form.Field.MetaData
{
    public interface IFormFieldHistoryMetaData
    {
        global::Business.Contract.Model.Common.Field.History.MetaData.IDataInputInfo DataInputInfo { get; }
    }
}
