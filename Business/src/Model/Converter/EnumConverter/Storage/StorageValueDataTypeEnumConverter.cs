/*
 * Maps the single string "String" to StorageValueDataType.String; with one entry, this is the only
 * data type name the table can match.
 */
using Business.Service.Storage;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.Storage
{
    #region StorageValueDataType
    internal class StorageValueDataTypeEnumConverter : KeyValuePairEnumConverter<StorageValueDataType>
    {
        public StorageValueDataTypeEnumConverter() : base(new Dictionary<string, StorageValueDataType>()
        {
            {  "String",  StorageValueDataType.String  },
        })
        {
        }
    }
    #endregion
}
