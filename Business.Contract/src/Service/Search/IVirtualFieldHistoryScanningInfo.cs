/*
 * Field history scanning detail with a scanning type and a content hash string.
 */
using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Service.Search
{
    public interface IVirtualFieldHistoryScanningInfo
    {
        ScanningType ScanningType { get; }
        string ScanningContentHash { get; }
    }
}
