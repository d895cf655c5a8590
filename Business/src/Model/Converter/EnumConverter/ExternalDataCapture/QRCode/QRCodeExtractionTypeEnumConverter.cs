/*
 * Maps the single string "content" to QRCodeExtractionType.Content for the key-value enum
 * converter base; with one entry, this is the only string the table can match.
 */
using Business.Contract.Model.ExternalDataCapture.QRCode;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.ExternalDataCapture.QRCode
{
    #region QRCodeExtractionType
    internal class QRCodeExtractionTypeEnumConverter : KeyValuePairEnumConverter<QRCodeExtractionType>
    {
        public QRCodeExtractionTypeEnumConverter() : base(new Dictionary<string, QRCodeExtractionType>()
        {
            {  "content",  QRCodeExtractionType.Content  }
        })
        {
        }
    }
    #endregion
}
