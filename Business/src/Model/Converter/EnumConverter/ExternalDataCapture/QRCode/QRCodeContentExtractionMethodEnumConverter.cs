/*
 * Gives a generic key-value enum converter the text keys for QR code content extraction methods;
 * "query" and "object" differ from their member names QueryString and JsonObject.
 */
using Business.Contract.Model.ExternalDataCapture.QRCode;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.ExternalDataCapture.QRCode
{
    #region QRCodeContentExtractionMethod
    /// <summary>
    /// The initializer adds the keys one by one, so listing a key twice would throw
    /// ArgumentException on construction.
    /// </summary>
    internal class QRCodeContentExtractionMethodEnumConverter : KeyValuePairEnumConverter<QRCodeContentExtractionMethod>
    {
        /// <summary>
        /// Exactly three lower-case keys; any other method text has no entry.
        /// </summary>
        public QRCodeContentExtractionMethodEnumConverter() : base(new Dictionary<string, QRCodeContentExtractionMethod>()
        {
            {  "array",  QRCodeContentExtractionMethod.Array  },
            {  "query",  QRCodeContentExtractionMethod.QueryString  },
            {  "object",  QRCodeContentExtractionMethod.JsonObject  }
        })
        {
        }
    }
    #endregion
}
