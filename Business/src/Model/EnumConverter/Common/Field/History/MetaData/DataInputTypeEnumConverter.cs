/*
 * Passes the base converter a fixed table from lower-case input-type strings to DataInputType.
 * This table is the converter's only state and is built anew for each instance.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.EnumConverter.Common.Field.History.MetaData
{
    class DataInputTypeEnumConverter : KeyValuePairEnumConverter<DataInputType>
    {
        public DataInputTypeEnumConverter() : base(
            new Dictionary<string, DataInputType>()
            {
                {"scan", DataInputType.Scan },
                {"unknown", DataInputType.Unknown }
            }
            )
        { }
    }
}
