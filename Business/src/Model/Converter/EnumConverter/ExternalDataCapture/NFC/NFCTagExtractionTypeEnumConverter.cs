/*
 * Pairs "property" and "content" with NFCTagExtractionType.Property and Content;
 * NFCTagExtractionType.Unknown, which the NFC JSON converter returns when nothing matches, has no
 * string in this table.
 */
using Business.Contract.Model.ExternalDataCapture.NFC;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.ExternalDataCapture.NFC
{
    #region NFCTagExtractionType
    internal class NFCTagExtractionTypeEnumConverter : KeyValuePairEnumConverter<NFCTagExtractionType>
    {
        public NFCTagExtractionTypeEnumConverter() : base(new Dictionary<string, NFCTagExtractionType>()
        {
            {  "property",  NFCTagExtractionType.Property  },
            {  "content",  NFCTagExtractionType.Content  }
        })
        {
        }
    }
    #endregion
}
