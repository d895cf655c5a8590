/*
 * Supplies the fixed text keys for the four memory dump serialization methods to a generic
 * key-value enum converter, which receives them as a dictionary through its constructor.
 */
using Business.Contract.Model.ExternalDataCapture.NFC;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.ExternalDataCapture.NFC
{
    #region MemoryDumpSerializationMethod
    /// <summary>
    /// Each instance builds its own dictionary, and the initializer calls Add, so a repeated key
    /// would throw ArgumentException on construction.
    /// </summary>
    internal class MemoryDumpSerializationMethodEnumConverter : KeyValuePairEnumConverter<MemoryDumpSerializationMethod>
    {
        /// <summary>
        /// "hexadecimal" maps to HexaDecimal and "utf8" to UTF8String, so keys and member names
        /// differ.
        /// </summary>
        public MemoryDumpSerializationMethodEnumConverter() : base(new Dictionary<string, MemoryDumpSerializationMethod>()
        {
            {  "ascii",  MemoryDumpSerializationMethod.ASCII  },
            {  "base64",  MemoryDumpSerializationMethod.Base64  },
            {  "hexadecimal",  MemoryDumpSerializationMethod.Hexadecimal  },
            {  "utf8",  MemoryDumpSerializationMethod.UTF8  }
        })
        {
        }
    }
    #endregion
}
