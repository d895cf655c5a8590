/*
 * Passes the base converter a fixed string-to-ScanningType table with lower-case keys. For
 * example, "qrcode" pairs with QRCode and "nfc" with NFC, and an explicit "unknown" key pairs with
 * Unknown.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.EnumConverter.Common.Field.History.MetaData
{
    class ScanningTypeEnumConverter : KeyValuePairEnumConverter<ScanningType>
    {
        public ScanningTypeEnumConverter() : base(
            new Dictionary<string, ScanningType>()
            {
                {"qrcode", ScanningType.QRCode },
                {"nfc", ScanningType.NFC },
                {"unknown", ScanningType.Unknown }
            }
            )
        { }
    }
}
