/*
 * Pairs "recordIndex", "recordConcatenate" and "memoryDump" with the three
 * NFCTagContentExtractionMethod values for the key-value enum converter base. The NFC extraction
 * JSON converter below branches on these same three values to pick which configuration shape to
 * read.
 */
using Business.Contract.Model.ExternalDataCapture.NFC;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.ExternalDataCapture.NFC
{
    #region NFCTagContentExtractionMethod
    internal class NFCTagContentExtractionMethodEnumConverter : KeyValuePairEnumConverter<NFCTagContentExtractionMethod>
    {
        public NFCTagContentExtractionMethodEnumConverter() : base(new Dictionary<string, NFCTagContentExtractionMethod>()
        {
            {  "recordIndex",  NFCTagContentExtractionMethod.RecordIndex  },
            {  "recordConcatenate",  NFCTagContentExtractionMethod.RecordConcatenate  },
            {  "memoryDump",  NFCTagContentExtractionMethod.MemoryDump  }
        })
        {
        }
    }
    #endregion
}
