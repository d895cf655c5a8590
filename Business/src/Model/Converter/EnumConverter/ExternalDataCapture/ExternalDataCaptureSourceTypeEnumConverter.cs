/*
 * Pairs the strings "qrCode" and "nfcTag" with SourceType.QRCode and SourceType.NFCTag for the
 * key-value enum converter base, with each string spelled in camel case.
 */
using Business.Contract.Model.ExternalDataCapture;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.ExternalDataCapture
{
    #region ExternalDataCaptureSourceType
    internal class ExternalDataCaptureSourceTypeEnumConverter : KeyValuePairEnumConverter<SourceType>
    {
        public ExternalDataCaptureSourceTypeEnumConverter() : base(new Dictionary<string, SourceType>()
        {
            {  "qrCode",  SourceType.QRCode  },
            {  "nfcTag",  SourceType.NFCTag  }
        })
        {
        }
    }
    #endregion
}
