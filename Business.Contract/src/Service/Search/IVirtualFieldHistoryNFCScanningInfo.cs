/*
 * Field history scanning detail that holds one NFC tag identifier.
 */
namespace Business.Contract.Service.Search
{
    public interface IVirtualFieldHistoryNFCScanningInfo
    {
        string TagIndentifier { get; }
    }
}
