/*
 * Lists storage value data types; String is the only member.
 */
namespace Business.Service.Storage
{
    internal enum StorageValueDataType
    {
        String,
    }
}
