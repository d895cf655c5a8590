/*
 * Input info for a field value: a DataInputType tag plus an untyped Extra object, whose runtime
 * type a consumer must check before using it.
 */
namespace Business.Contract.Model.Common.Field.History.MetaData
{
    public interface IDataInputInfo
    {
        DataInputType DataInputType { get; }
        object Extra { get; }
    }

    public enum DataInputType
    {
        Unknown,

        Scan,

        Manual,

        ReadOnly,

        Imported,

        ApiRequest,

        NewEmpty,

        NewEmptyAndHistory,

        NewCopy,

        AutoFill
    }
}
