/*
 * Extracts a ScanningInfo from data-input metadata, but only when the input was a scan.
 */
using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Extension.Model.Common.Field.History.MetaData
{
    public static class DataInputInfoExtensions
    {
        public static bool TryGetScanningInfo(this IDataInputInfo? dataInputInfo, out ScanningInfo scanningInfo)
        {
            // Fails on a null input, a non-Scan type, a null Extra, or an Extra of another type,
            // and leaves the output at default.
            if (dataInputInfo is not
                {
                    DataInputType: DataInputType.Scan
                } || dataInputInfo.Extra is not
                {
                } extra || extra is not ScanningInfo info)
            {
                scanningInfo = default;
                return false;
            }

            scanningInfo = info;
            return true;
        }
    }
}
